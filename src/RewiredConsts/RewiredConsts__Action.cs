/*
 * Holds the input action ids as named integer constants, so code can refer to an action by name
 * instead of by a raw number. Each constant carries Rewired's ActionIdFieldInfoAttribute, whose
 * categoryName puts it under Default, Menu or Debug and whose friendlyName gives a readable label.
 * Those category strings match constant names in the Category class but are plain strings, so
 * renaming a category means editing them by hand. All 58 ids are distinct, but they are neither
 * contiguous nor in declaration order.
 */
namespace RewiredConsts
{
    /// <summary>
    /// Every member is a const int, so C# copies each value into the code that reads it at compile
    /// time; a changed number takes effect in other assemblies only after they are rebuilt. An id
    /// is a fixed key, not an index. Jump is the third constant declared, yet its value is 9, and
    /// Flap follows it with 80. No constant here uses 2 through 5. Pairs that look ordered can run
    /// the other way: MenuStartLeft is 68 while MenuStartRight is 67. So never derive one id from
    /// another by arithmetic or by position.
    /// </summary>
    public static class Action
    {
        ///<summary>Horizontal Movement</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Horizontal Movement")]
        public const int PlayerMovementHorizontal = 0;
        ///<summary>Vertical Movement</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Vertical Movement")]
        public const int PlayerMovementVertical = 1;
        ///<summary>Jump</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Jump")]
        public const int Jump = 9;
        ///<summary>Flap</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Flap")]
        public const int Flap = 80;
        ///<summary>Attack</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Attack")]
        public const int Attack = 16;
        ///<summary>Crouch</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Crouch")]
        public const int Crouch = 20;
        ///<summary>Ground Pound</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Ground Pound")]
        public const int GroundPound = 21;
        ///<summary>PushPull</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"PushPull")]
        public const int PushPull = 64;
        ///<summary>Swim</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Swim")]
        public const int Swim = 11;
        ///<summary>Horizontal Mouse Input</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Horizontal Mouse Input")]
        public const int MouseHorizontal = 47;
        ///<summary>Vertical Mouse Input</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Vertical Mouse Input")]
        public const int MouseVertical = 48;
        ///<summary>Pause</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Pause")]
        public const int Pause = 26;
        ///<summary>Interact</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Interact")]
        public const int Interact = 12;
        ///<summary>Speed Up Dialogue</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Speed Up Dialogue")]
        public const int SpeedUpDialogue = 54;
        ///<summary>Skip Cutscene</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Skip Cutscene")]
        public const int SkipCutscene = 33;
        ///<summary>Pickup</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"Pickup")]
        public const int Pickup = 71;
        ///<summary>TwirlJump</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"TwirlJump")]
        public const int TwirlJump = 73;
        ///<summary>LevelEnter</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"LevelEnter")]
        public const int LevelEnter = 76;
        ///<summary>EnterClimb2D</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"EnterClimb2D")]
        public const int EnterClimb2D = 78;
        ///<summary>EnterDoor2D</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"EnterDoor2D")]
        public const int EnterDoor2D = 79;
        ///<summary>LayleeThrow</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"LayleeThrow")]
        public const int LayleeThrow = 81;
        ///<summary>TonicAction</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"TonicAction")]
        public const int TonicAction = 83;
        ///<summary>ScrewThis</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"ScrewThis")]
        public const int ScrewThis = 88;
        ///<summary>ProgressText</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Default", friendlyName = @"ProgressText")]
        public const int ProgressText = 90;
        ///<summary>Horizontal Menu</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Horizontal Menu")]
        public const int MenuMovementHorizontal = 6;
        ///<summary>Vertical Menu</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Vertical Menu")]
        public const int MenuMovementVertical = 8;
        ///<summary>Menu Submit</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Menu Submit")]
        public const int MenuSubmit = 35;
        ///<summary>Menu Cancel</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Menu Cancel")]
        public const int MenuCancel = 36;
        ///<summary>Menu Delete</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Menu Delete")]
        public const int MenuDelete = 37;
        ///<summary>MenuDebugLeft</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuDebugLeft")]
        public const int MenuDebugLeft = 49;
        ///<summary>MenuDebugRight</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuDebugRight")]
        public const int MenuDebugRight = 50;
        ///<summary>MenuStart</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuStart")]
        public const int MenuStart = 52;
        ///<summary>MenuStartLeft</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuStartLeft")]
        public const int MenuStartLeft = 68;
        ///<summary>MenuStartRight</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuStartRight")]
        public const int MenuStartRight = 67;
        ///<summary>Toggle Main Player Keyboard</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Toggle Main Player Keyboard")]
        public const int MenuToggleMainKeybord = 55;
        ///<summary>Toggle Coop Player Keyboard</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Toggle Coop Player Keyboard")]
        public const int MenuToggleCoopKeyboard = 56;
        ///<summary>Credits Fastforward</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Credits Fastforward")]
        public const int CreditsFastforward = 34;
        ///<summary>Credits Rewind</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Credits Rewind")]
        public const int CreditsRewind = 43;
        ///<summary>Credits Pause</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Credits Pause")]
        public const int CreditsPause = 44;
        ///<summary>Credits Play</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"Credits Play")]
        public const int CreditsPlay = 45;
        ///<summary>MenuTabLeft</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuTabLeft")]
        public const int MenuTabLeft = 69;
        ///<summary>MenuTabRight</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuTabRight")]
        public const int MenuTabRight = 70;
        ///<summary>MapZoom</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MapZoom")]
        public const int MapZoom = 72;
        ///<summary>MapIconToggleLeft</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MapIconToggleLeft")]
        public const int MapIconToggleLeft = 74;
        ///<summary>MapIconToggleRight</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MapIconToggleRight")]
        public const int MapIconToggleRight = 75;
        ///<summary>TonicRemove</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"TonicRemove")]
        public const int TonicRemove = 84;
        ///<summary>MenuShowSaveSlots</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuShowSaveSlots")]
        public const int MenuShowSaveSlots = 85;
        ///<summary>MenuPickAccount</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"MenuPickAccount")]
        public const int MenuPickAccount = 89;
        ///<summary>UnlockDemo</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Menu", friendlyName = @"UnlockDemo")]
        public const int UnlockDemo = 91;
        ///<summary>DebugCameraMoveX</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugCameraMoveX")]
        public const int DebugCameraMoveX = 58;
        ///<summary>DebugCameraMoveY</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugCameraMoveY")]
        public const int DebugCameraMoveY = 59;
        ///<summary>DebugCameraMoveZ</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugCameraMoveZ")]
        public const int DebugCameraMoveZ = 60;
        ///<summary>DebugModeEnable</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugModeEnable")]
        public const int DebugModeEnable = 61;
        ///<summary>DebugMovementEnable</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugMovementEnable")]
        public const int DebugMovementEnable = 62;
        ///<summary>PerfSelectCamera</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"PerfSelectCamera")]
        public const int PerfSelectCamera = 65;
        ///<summary>PerfStartAssessment</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"PerfStartAssessment")]
        public const int PerfStartAssessment = 66;
        ///<summary>Debug Camera Speed</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"Debug Camera Speed")]
        public const int DebugCameraSpeed = 82;
        ///<summary>DebugPauseEditor</summary>
        [global::Rewired.Dev.ActionIdFieldInfoAttribute(categoryName = @"Debug", friendlyName = @"DebugPauseEditor")]
        public const int DebugPauseEditor = 86;
    }
}
