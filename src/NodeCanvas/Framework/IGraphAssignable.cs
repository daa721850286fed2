using UnityEngine;

namespace NodeCanvas.Framework
{

    ///<summary>An interface for Component's that can be assigned a graph.</summary>
    public interface IGraphAssignable
    {
        /// <summary>
        /// The graph is settable as well as readable, so implementers must accept it being
        /// reassigned.
        /// </summary>
        Graph nestedGraph { get; set; }
        Graph[] GetInstances();
    }
}
