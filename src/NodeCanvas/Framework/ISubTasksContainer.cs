using UnityEngine;

namespace NodeCanvas.Framework
{
    ///<summary>An interface for TaskFields that have sub Tasks exposed</summary>
    public interface ISubTasksContainer
    {
        /// <summary>
        /// Returns the exposed sub tasks as an array; an implementer with none can return an empty
        /// one.
        /// </summary>
        Task[] GetTasks();
    }
}
