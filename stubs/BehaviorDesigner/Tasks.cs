// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks): task base classes, their status, the Sequence and Selector composites, the Invoke Method and Float Comparison tasks.
using System;
using System.Collections.Generic;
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

    // Runs its children in order while each ends with the status that goes on: Success for a Sequence,
    // Failure for a Selector; the first other status is the composite's own.
    [Serializable]
    public abstract class Composite : Task
    {
        public List<Task> children = new List<Task>();

        protected abstract TaskStatus GoOn { get; }

        public override TaskStatus OnUpdate()
        {
            foreach (Task child in children)
            {
                TaskStatus status = child.OnUpdate();
                if (status != GoOn)
                    return status;
            }
            return GoOn;
        }
    }

    [Serializable]
    public class Sequence : Composite
    {
        protected override TaskStatus GoOn => TaskStatus.Success;
    }

    [Serializable]
    public class Selector : Composite
    {
        protected override TaskStatus GoOn => TaskStatus.Failure;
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

    // Behavior Designer's Float Comparison conditional, with the two operations the trees here use.
    [Serializable]
    public class FloatComparison : Conditional
    {
        public enum Operation
        {
            LessThan,
            GreaterThan
        }

        public Operation operation;
        public SharedFloat float1;
        public SharedFloat float2;

        public override TaskStatus OnUpdate()
        {
            bool result = operation == Operation.LessThan ? float1.Value < float2.Value : float1.Value > float2.Value;
            return result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
