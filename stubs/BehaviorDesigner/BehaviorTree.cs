// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): a tree that ticks its tasks as one root sequence, with named shared variables.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        [SerializeField] Sequence root = new Sequence();
        [SerializeField] List<SharedVariable> variables = new List<SharedVariable>();

        public void AddTask(Task task)
        {
            root.children.Add(task);
        }

        public SharedVariable GetVariable(string name)
        {
            return variables.Find(v => v.Name == name);
        }

        public void SetVariableValue(string name, object value)
        {
            SharedVariable variable = GetVariable(name);
            if (variable == null)
            {
                variable = value is bool ? new SharedBool() : value is int ? new SharedInt() : value is GameObject ? new SharedGameObject() : new SharedFloat();
                variable.Name = name;
                variables.Add(variable);
            }
            variable.SetValue(value);
        }

        /// <summary>
        /// This stub's tree ticks itself here, rebinding and running its root sequence once every
        /// frame and dropping the result; in Behavior Designer the tree is not ticked from its own
        /// Update but by a separate BehaviorManager.
        /// </summary>
        void Update()
        {
            Bind(root);
            root.OnUpdate();
        }

        // Gives a task (and a composite's children) this tree's object and its shared variables.
        void Bind(Task task)
        {
            task.gameObject = gameObject;
            task.transform = transform;
            foreach (FieldInfo field in task.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(task) is SharedVariable own && !string.IsNullOrEmpty(own.Name))
                {
                    SharedVariable shared = GetVariable(own.Name);
                    if (shared == null)
                        variables.Add(own);
                    else if (field.FieldType.IsInstanceOfType(shared))
                        field.SetValue(task, shared);
                }
            }
            if (task is Composite composite)
                composite.children.ForEach(Bind);
        }
    }

    [Serializable]
    public abstract class SharedVariable
    {
        [SerializeField] protected string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public abstract object GetValue();
        public abstract void SetValue(object value);
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField] protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        public override void SetValue(object value)
        {
            mValue = value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value)
        {
            return new SharedFloat { Value = value };
        }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
    }
}
