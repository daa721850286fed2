/*
 * Groups the map's info popups and forwards show and hide requests to them: level info, paywall,
 * player, queen bee and vendor. The level info panels may only be spawned in
 * LevelInfoContainerController.Start. So this container's setup waits for them and then places the
 * three panels into its first section before initialising it.
 */
using System.Collections;
using UnityEngine;

public class MapItemInfoContainerController : UIViewControllerContainer
{
    // Properties 

    public LevelInfoContainerController LevelInfoContainerController;

    public PaywallInfoController PaywallInfoController;

    public PlayerInfoController PlayerInfoController;

    public VendiInfoController VendiInfoController;

    public QueenBeeInfoController QueenBeeInfoController;

    // Skips the base container setup; it is done in Start once the level info view controllers exist
    protected override void Awake()
    {
    }

    IEnumerator Start()
    {
        // Polls once per frame. Only the 2d panel is checked, on the assumption that the other two
        // are spawned in the same Start call.
        while (!LevelInfoContainerController.LevelInfo2dViewController)
        {
            yield return null;
        }

        ContainerSection containerSectionHolder = ContainerSectionList[0];
        UIViewController[] viewControllerArray = containerSectionHolder.ViewControllers;

        // The first section's array needs at least three slots, filled in the order 2d, challenge,
        // boss.
        viewControllerArray[0] = LevelInfoContainerController.LevelInfo2dViewController;
        viewControllerArray[1] = LevelInfoContainerController.LevelInfoChallengeViewController;
        viewControllerArray[2] = LevelInfoContainerController.LevelInfoBossViewController;

        // Init and delegate setup run only after the slots hold the real panels.
        containerSectionHolder.Init();
        SetupUIViewControllerDelegates(viewControllerArray);
    }

    // World info
    public void ShowLevelInfo(WorldID worldID, LevelState levelState)
    {
        LevelInfoContainerController.ShowLevelInfo(worldID, levelState);
    }

    public void ShowPaywallInfo(int paywallIndex)
    {
        PaywallInfoController.Show();
        PaywallInfoController.SetPaywallInfo(paywallIndex);
    }

    public void ShowPlayerInfo()
    {
        PlayerInfoController.Show();
        PlayerInfoController.SetPlayerInfo();
    }

    /// <summary>
    /// Sets localPosition, so the value is relative to the player info's parent.
    /// </summary>
    public void SetPlayerInfoPosition(Vector3 playerInfoPosition)
    {
        PlayerInfoController.transform.localPosition = playerInfoPosition;
    }

    public void ShowNPCInfo(NPCInfo npcInfo)
    {
        // NPCs other than QueenB and Vendi get no popup.
        switch (npcInfo.NPCIndex)
        {
            // Queen bee
            case ECharacters.QueenB:
                QueenBeeInfoController.Show();
                QueenBeeInfoController.SetNPCInfo(npcInfo);
                break;

            // Vendi
            case ECharacters.Vendi:
                VendiInfoController.Show();
                VendiInfoController.SetNPCInfo(npcInfo);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Hides every popup, whichever one is showing.
    /// </summary>
    public void HideInfo()
    {
        LevelInfoContainerController.HideLevelInfo();
        PaywallInfoController.Hide();
        PlayerInfoController.Hide();
        VendiInfoController.Hide();
        QueenBeeInfoController.Hide();
    }
}
