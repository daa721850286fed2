namespace NodeCanvas.Framework
{

    ///<summary>An interface for things that can be updated</summary>
    public interface IUpdatable
    {
        /// <summary>
        /// Takes no arguments, so implementers must get any timing information from their own
        /// state.
        /// </summary>
        void Update();
    }
}
