// Stand-in for Behavior Designer's behaviour-tree components: no task graph here; a tree runs or not, holds its external tree and passes events to listeners.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class Behavior : MonoBehaviour
    {
        public bool StartWhenEnabled = true;
        public bool ResetValuesOnRestart;
        [SerializeField]
        private ExternalBehavior externalBehavior;

        private TaskStatus status = TaskStatus.Inactive;
        private bool ranStart;
        private readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set { externalBehavior = value; }
        }

        public TaskStatus ExecutionStatus
        {
            get { return status; }
        }

        void Start()
        {
            ranStart = true;
            if (StartWhenEnabled)
            {
                EnableBehavior();
            }
        }

        void OnEnable()
        {
            if (ranStart && StartWhenEnabled)
            {
                EnableBehavior();
            }
        }

        void OnDisable()
        {
            DisableBehavior();
        }

        public void EnableBehavior()
        {
            // Only marks the tree Running; no tasks run, unlike Behavior Designer, which starts
            // executing the tree here.
            status = TaskStatus.Running;
        }

        public void DisableBehavior()
        {
            status = TaskStatus.Inactive;
        }

        public void RegisterEvent(string name, Action<object> handler)
        {
            if (!listeners.TryGetValue(name, out List<Action<object>> list))
            {
                list = new List<Action<object>>();
                listeners[name] = list;
            }
            list.Add(handler);
        }

        public void UnregisterEvent(string name, Action<object> handler)
        {
            if (listeners.TryGetValue(name, out List<Action<object>> list))
            {
                list.Remove(handler);
            }
        }

        // A running tree hands the event to whoever listens for it.
        public void SendEvent(string name)
        {
            SendEvent<object>(name, null);
        }

        public void SendEvent<T>(string name, T arg)
        {
            if (status != TaskStatus.Running || !listeners.TryGetValue(name, out List<Action<object>> list))
            {
                return;
            }
            foreach (Action<object> handler in list.ToArray())
            {
                handler(arg);
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}
