/*
 * Handles level entry through the enemy Pagie. StartInteraction disables the entrance's listed
 * objects, hooks the player's path-follower movement-finish callback and starts this object's FSM.
 * SetPlayerJumpIntoLevelPath puts player 0 into the jump-into-level state with PlayerJumpParams
 * and starts PlayerEnterPagieFSM. When that path movement finishes, the callback unhooks itself,
 * ends the interaction and enters the level.
 */
using UnityEngine;
using NodeCanvas.StateMachines;
using System;

[RequireComponent(typeof(LevelEntrance))]
public class LevelEntranceEnemyPagieInteractionController : InteractionController
{
    public PathFollower.InitialiseParams PlayerJumpParams;
    public FSMOwner PlayerEnterPagieFSM;
    private LevelEntrance mLevelEntrance;
    private FSMOwner mFSMOwner;
    private Action mOnPlayerMovementFinish;
    private PlayerLogic mPlayerLogic;

    protected override void Awake()
    {
        base.Awake();

        // Cached so the -= on movement finish removes the exact delegate that was added.
        mOnPlayerMovementFinish = OnPlayerMovementFinish;
        mLevelEntrance = this.GetComponentWithAssert<LevelEntrance>();
        mFSMOwner = this.GetComponentWithAssert<FSMOwner>();
    }

    public override void StartInteraction(PlayerLogic interactor)
    {
        base.StartInteraction(interactor);

        mLevelEntrance.ToggleActiveOnLevelEnter(false);

        mPlayerLogic = interactor;
        mPlayerLogic.MyPathFollowerAgent.PathFollower.OnMovementFinish += mOnPlayerMovementFinish;

        mFSMOwner.StartBehaviour();
    }

    public void OnPlayerMovementFinish()
    {
        mPlayerLogic.MyPathFollowerAgent.PathFollower.OnMovementFinish -= mOnPlayerMovementFinish;
        mPlayerLogic = null;

        EndInteraction();

        mLevelEntrance.EnterLevelEntrance();
    }

    public void SetPlayerJumpIntoLevelPath()
    {
        DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerAsk.SetJumpIntoLevelState(PlayerJumpParams);

        PlayerEnterPagieFSM.StartBehaviour();
    }
}
