// Stand-in for Behavior Designer's external tree assets: a named asset that a Behavior points at (the task graph is not kept here).
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class ExternalBehavior : ScriptableObject
    {
    }

    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
