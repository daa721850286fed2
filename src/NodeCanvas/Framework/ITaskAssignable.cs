using UnityEngine;

namespace NodeCanvas.Framework
{

    ///<summary>An interface for Components that can be assigned with a task.</summary>
    public interface ITaskAssignable
    {
        /// <summary>
        /// Settable, so implementers must handle the task being replaced after it was first
        /// assigned.
        /// </summary>
        Task task { get; set; }
    }
}
