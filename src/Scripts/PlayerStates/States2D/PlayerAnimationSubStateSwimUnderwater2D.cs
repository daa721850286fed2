public enum PlayerAnimationSubStateSwimUnderwater2D {
    ASS2D_Idle_Move = 1,
    ASS2D_Idle_Idle = 5
}
