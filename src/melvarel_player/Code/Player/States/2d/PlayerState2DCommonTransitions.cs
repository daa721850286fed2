/// <summary>
/// Fixed-update transitions shared by 2D states. MyStart must set the PlayerLogic first, and the
/// only check tries the grapple cannon state, returning true if it was entered.
/// </summary>
[System.Serializable]
public class PlayerState2DCommonTransitions
{
	private PlayerLogic mPlayerLogic;



	public void MyStart( PlayerLogic playerLogic )
	{
		mPlayerLogic = playerLogic;
	}

	public bool EvaluateFixedUpdateTransitions()
	{
		if( mPlayerLogic.States.Common.Common2DGrappleCannon.TryEnterState() )
			return true;
		return false;
	}
}
