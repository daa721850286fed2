/// <summary>
/// Wraps tongue pickups for a player state. MyStart must run first to store the player logic that
/// every other method uses. Each update starts a tongue pickup when the tongue allows it and the
/// player is picking up, then advances any active tongue pickup.
/// </summary>
[System.Serializable]
public abstract class PlayerStatePickupCommon
{
    private const string animationEventQualifierPickup = "Pickup";
    protected PlayerLogic mPlayerLogic;

    public virtual void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;            
    }

    public virtual void OnDestroy()
    {

    }

    public virtual void StartTonguePickup()
    {
        mPlayerLogic.MyPlayerTongue.StartTonguePickup();
    }

    public virtual void StateUpdate()
    {
        if (mPlayerLogic.MyPlayerTongue.CanEnterTonguePickup()
            && mPlayerLogic.MyPlayerThrow.IsPickingUp())
        {
            StartTonguePickup();
        }

        if (mPlayerLogic.MyPlayerTongue.IsTonguePickupActive())
        {
            mPlayerLogic.MyPlayerTongue.UpdateTonguePickup(true);
        }
    }

    public bool CanPickupItem()
    {
        return mPlayerLogic.MyPlayerThrow.IsPickingUp(false);
    }
}
