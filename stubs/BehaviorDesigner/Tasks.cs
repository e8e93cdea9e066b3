// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks): task base classes, their status, the Invoke Method and Float Comparison tasks.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    [Serializable]
    public abstract class Task
    {
        public GameObject gameObject;
        public Transform transform;

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }

    [Serializable]
    public abstract class Conditional : Task
    {
    }

    [Serializable]
    public abstract class Action : Task
    {
    }

    [Serializable]
    public class InvokeMethod : Action
    {
        public string componentName;
        public string methodName;
        public string stringArgument = "";

        public override TaskStatus OnUpdate()
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                if (component.GetType().Name == componentName)
                {
                    if (string.IsNullOrEmpty(stringArgument))
                        Host.Call(component, methodName);
                    else
                        Host.Call(component, methodName, stringArgument);
                    break;
                }
            }
            return TaskStatus.Success;
        }
    }

    // Behavior Designer's Float Comparison conditional, with the one operation the trees here use: less than.
    [Serializable]
    public class FloatComparison : Conditional
    {
        public SharedFloat float1;
        public SharedFloat float2;

        public override TaskStatus OnUpdate()
        {
            return float1.Value < float2.Value ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
