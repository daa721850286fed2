namespace RewiredConsts
{
    /// <summary>
    /// Each nested class is its own id space for one controller type, so Default = 0 repeats
    /// without clashing. Always pair a value with its controller type; Joystick.Default_Circle,
    /// which is 3, means nothing for a keyboard.
    /// </summary>
    public static class Layout
    {
        /// <summary>
        /// Contains the Custom Controller layouts.
        /// </summary>
        public static class CustomController
        {
            /// <summary>
            /// Default
            /// </summary>
            public const int Default = 0;
        }
        /// <summary>
        /// Contains the Joystick layouts.
        /// </summary>
        public static class Joystick
        {
            /// <summary>
            /// Default
            /// </summary>
            public const int Default = 0;
            /// <summary>
            /// Default_Circle
            /// </summary>
            public const int Default_Circle = 3;
        }
        /// <summary>
        /// Contains the Keyboard layouts.
        /// </summary>
        public static class Keyboard
        {
            /// <summary>
            /// Default
            /// </summary>
            public const int Default = 0;
        }
        /// <summary>
        /// Contains the Mouse layouts.
        /// </summary>
        public static class Mouse
        {
            /// <summary>
            /// Default
            /// </summary>
            public const int Default = 0;
        }
    }
}
