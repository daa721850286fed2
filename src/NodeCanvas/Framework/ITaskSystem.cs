using ParadoxNotion;
using UnityEngine;

namespace NodeCanvas.Framework
{

    ///<summary>A common interface for graphs and tasks. How they work.</summary>
    public interface ITaskSystem
    {
        Component agent { get; }
        IBlackboard blackboard { get; }
        float elapsedTime { get; }
        Object contextObject { get; }
        /// <summary>
        /// These are read-only flags; implementers report their timing mode, and callers cannot
        /// change it through this interface.
        /// </summary>
        bool unscaledTime { get; }
        bool fixedUpdate { get; }
        void SendTaskOwnerDefaults();
        void SendEvent(EventData eventData);
    }
}
