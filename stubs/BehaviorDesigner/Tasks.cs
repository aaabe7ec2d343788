// Stand-in for Behavior Designer's task namespaces: the status of a tree; the game's custom tasks are not part of the scripts.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Custom
{
}
