using UnityEngine;

namespace NodeCanvas.Framework
{
    ///<summary>An interface for Nodes that have sub blackboard parameters exposed other than their base class or that RTTI of the base object does not detect</summary>
    public interface ISubParametersContainer
    {
        /// <summary>
        /// These parameters are reported in addition to the ones found on the object itself, not
        /// instead of them.
        /// </summary>
        BBParameter[] GetIncludeParseParameters();
    }
}
