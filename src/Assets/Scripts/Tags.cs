/*
 * Static string constants for GameObject tags, so tag comparisons share one spelling. The first
 * six values are Unity's built-in tags. Each value must match a tag defined in the project,
 * including its case, because tag comparison is exact.
 */
using UnityEngine;

public class Tags {

    public static string TagRespawn = "Respawn";
    public static string TagFinish = "Finish";
    public static string TagEditorOnly = "EditorOnly";
    public static string TagMainCamera = "MainCamera";
    public static string TagPlayer = "Player";

    public static string TagGameController = "GameController";

    public static string TagDoNotPause = "DoNotPause";

    public static string TagPlayerAIFocus = "PlayerAIFocus";

    public static string TagFishParent = "FishParent";
    public static string TagTongue = "Tongue";

    public static string TagElectric = "Electric";

    public static string TagThrowable = "Throwable";

    public static string TagEnemy = "Enemy";

    public static string TagHunterTonicCollectable = "HunterTonicCollectable";

    public static string TagWeight = "Weight";

    public static string TagIce = "Ice";

    public static string TagCutsceneCamera = "CutsceneCamera";

    //Sticky Patch:
    public static string TagStickyPatch = "StickyWall";

    public static string TagSnailInstruction = "SnailInstruction";
    public static string TagDontStopGroundPound = "DontStopGroundPound";
    public static string TagPlayerCollect = "PlayerCollect";

    /// <summary>
    /// The field name and the value differ in case, and the value "FXTemporaire" is what gets
    /// compared.
    /// </summary>
    public static string TagFxTemporaire = "FXTemporaire";

    public static string TagConveyor = "Conveyor";

    public static string TagPlayerOnCollisionDontExtendRoll = "PlayerOnCollisionDontExtendRoll";

    public static string TagSoundBox = "SoundBox";

    public static string TagSoundRail = "SoundRail";

    public static string TagPlayerDontGround = "PlayerDontGround";

    public static string TagColliderDontSquish = "ColliderDontSquish";
}
