namespace ParadoxNotion
{
    ///<summary>The type of collision to report on</summary>
    public enum CollisionTypes { CollisionEnter, CollisionExit, CollisionStay }
    ///<summary>The type of trigger to report on</summary>
    public enum TriggerTypes { TriggerEnter, TriggerExit, TriggerStay, TriggerNotStay }
    ///<summary>The method used in comparisons</summary>
    public enum CompareMethod { EqualTo, GreaterThan, LessThan, GreaterOrEqualTo, LessOrEqualTo }
    ///<summary>The method used for operations</summary>
    public enum OperationMethod { Set, Add, Subtract, Multiply, Divide };
    ///<summary>Playing direction option</summary>
    public enum PlayDirections { Forward, Backward, Toggle }
    ///<summary>Mouse press options</summary>
    public enum PressTypes { Down = 0, Up = 1, Pressed = 2 }
    ///<summary>Compact status</summary>
    public enum CompactStatus { Failure, Success }
    ///<summary>Mouse button keys mouse interactions like on 3D objects</summary>
    public enum ButtonKeys { Left, Right, Middle }
    ///<summary>Mouse interaction types for objects with colliders</summary>
    public enum MouseInteractionTypes { MouseEnter, MouseExit, MouseOver }
    ///<summary>Mouse click events for unity UI objects</summary>
    public enum MouseClickEvent { MouseDown, MouseUp }
}
