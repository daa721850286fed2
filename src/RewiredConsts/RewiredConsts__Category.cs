/*
 * Names the action category ids as integer constants; Default, Menu and Debug match the
 * categoryName strings on the Action constants.
 */
namespace RewiredConsts
{
    public static class Category
    {
        ///<summary>Default</summary>
        public const int Default = 0;
        ///<summary>3D</summary>
        public const int _3D = 18;
        ///<summary>2D</summary>
        public const int _2D = 19;
        ///<summary>Menu</summary>
        public const int Menu = 1;
        ///<summary>Debug</summary>
        public const int Debug = 17;
    }
}
