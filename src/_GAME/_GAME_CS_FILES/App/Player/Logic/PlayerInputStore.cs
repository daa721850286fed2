/*
 * Holds one player's move stick and buttons, and updates them each frame from the Rewired player
 * that SystemManager returns for playerType. MyStart indexes the buttons by Rewired action id. It
 * then binds each configured stick action to the button with the same id, so moving the stick into
 * that sector acts as the button. MyUpdate refreshes the stick, then the stick actions, then every
 * button, under the current enable flags.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whenever standard input is changed, make sure all the correct changes are done at:
///  - AppRewiredInputManager (as standard input is stored there and exposed in the App)
///  - here, where there are field references to them (this is because using getters for each button in here causes high memory pressure. This optimisation avoids such issue)
/// 
/// </summary>
[Serializable]
public class PlayerInputStore
{
    public PlayerType playerType;

    /// <summary>
    /// Filled in MyStart; GetInputButton and SetFakedInputAllButtons both need MyStart to have run
    /// first.
    /// </summary>
    private Dictionary<int, InputButton> mInputButtonLookup;

    public InputStickXZ MoveStick;
    public InputButton Jump;
    public InputButton Flap;
    public InputButton LevelEnter;
    public InputButton Context;
    public InputButton Crouch;
    public InputButton PushPull;
    public InputButton BasicAttack;
    public InputButton Pickup;
    public InputButton GroundPound;
    public InputButton TwirlJump;
    public InputButton LayleeThrow;
    public InputButton EnterClimb2D;
    public InputButton EnterDoor2D;
    public InputButton TonicAction;
    public InputButton ScrewThis;

    [SerializeField]
    private List<InputStickAction> InputStickActions = new List<InputStickAction>();

    public bool IsLevelEnterInputEnabled;
    public bool IsContextInputEnabled;

    public bool IsPlayerMovementAndActionInputEnabled = true;

    public void MyStart(Transform playerTransform)
    {
        // Keys come from each button's RewiredAction, so two buttons sharing an id make this
        // initializer throw.
        mInputButtonLookup = new Dictionary<int, InputButton>()
        {
            { Jump.RewiredAction,           Jump },
            { Flap.RewiredAction,           Flap },
            { LevelEnter.RewiredAction,     LevelEnter },
            { Context.RewiredAction,        Context },
            { Crouch.RewiredAction,         Crouch },
            { PushPull.RewiredAction,       PushPull },
            { BasicAttack.RewiredAction,    BasicAttack },
            { Pickup.RewiredAction,         Pickup } ,
            { GroundPound.RewiredAction,    GroundPound },
            { TwirlJump.RewiredAction,      TwirlJump },
            { LayleeThrow.RewiredAction,    LayleeThrow },
            { EnterClimb2D.RewiredAction,   EnterClimb2D },
            { EnterDoor2D.RewiredAction,    EnterDoor2D },
            { TonicAction.RewiredAction,    TonicAction },
            { ScrewThis.RewiredAction,      ScrewThis },
        };

        for (var i = 0; i < InputStickActions.Count; i++) 
        {
            // A stick action whose id matches no button throws here, because the indexer finds no
            // key.
            mInputButtonLookup[InputStickActions[i].RewiredAction].BindStickAction(InputStickActions[i]);
        }

        MoveStick.MyStart(playerTransform);
    }

    public void ClearStickInputs()
    {
        MoveStick.InputRewiredAxis2D      = Vector3.zero;
        MoveStick.InputVectorXZ           = Vector3.zero;
        MoveStick.InputVectorXZCameraAdjusted = Vector3.zero;
    }

    public void SetFakedInputAllButtons(bool isActive) 
    {
        foreach (var button in mInputButtonLookup) 
        {
            // Fakes every button with a false value, so while active all buttons report neither
            // pressed nor held.
            button.Value.SetFakedInput(isActive, false);
        }
    }

    public void MyUpdate()
    {
        var rewiredPlayer = SystemManager.instance.GetInput(playerType);
        // With no Rewired player, nothing updates and every flag keeps last frame's value.
        if (rewiredPlayer == null)
        {
            return;
        }

        // Buttons and stick actions switch off while the stick is faking input, but the stick
        // itself follows only the movement flag.
        var isInputEnabled = IsPlayerMovementAndActionInputEnabled && !MoveStick.IsFakeInput;

        MoveStick           .MyUpdate(rewiredPlayer, IsPlayerMovementAndActionInputEnabled);

        // Stick actions must update after MoveStick, whose angle they read, and before the
        // buttons, which read their in-range flags.
        for (var i = 0; i < InputStickActions.Count; i++) 
        {
            InputStickActions[i].Update(MoveStick, isInputEnabled);
        }

        Jump                .Update(rewiredPlayer, isInputEnabled);
        Flap                .Update(rewiredPlayer, isInputEnabled);
        // LevelEnter and Context follow only their own flags, so they stay live while movement
        // input is off.
        LevelEnter          .Update(rewiredPlayer, IsLevelEnterInputEnabled);
        Context             .Update(rewiredPlayer, IsContextInputEnabled);
        Crouch              .Update(rewiredPlayer, isInputEnabled);
        PushPull            .Update(rewiredPlayer, isInputEnabled);
        BasicAttack         .Update(rewiredPlayer, isInputEnabled);
        GroundPound         .Update(rewiredPlayer, isInputEnabled);
        Pickup              .Update(rewiredPlayer, isInputEnabled);
        TwirlJump           .Update(rewiredPlayer, isInputEnabled);
        LayleeThrow         .Update(rewiredPlayer, isInputEnabled);
        EnterClimb2D        .Update(rewiredPlayer, isInputEnabled);
        EnterDoor2D         .Update(rewiredPlayer, isInputEnabled);
        TonicAction         .Update(rewiredPlayer, isInputEnabled);
        ScrewThis           .Update(rewiredPlayer, isInputEnabled);
        
    }

    public InputButton GetInputButton(int rewiredAction)
    {
        if (mInputButtonLookup.TryGetValue(rewiredAction, out var InputButton)) 
        {
            return InputButton;
        }

        // Unknown ids give null rather than throwing.
        return null;
    }
}
