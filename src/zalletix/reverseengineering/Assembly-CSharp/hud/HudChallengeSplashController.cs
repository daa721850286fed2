/*
 * Shows a splash whose title is the localised text picked by the challenge type's numeric value.
 * The localisation helper is created on first use and reused afterwards.
 */
using UnityEngine;

public class HudChallengeSplashController : HudSplashController 
{
	public TextData TextData;
	private LocalisationGameUtility mTitleText = null;

	public void ShowSplash(WorldData.ChallengeType challengeType)
	{
		if (mTitleText == null)
		{
			mTitleText = new LocalisationGameUtility(TextData, false);
		}

		// The enum's integer value is the text index, so the text data must follow the enum's
		// order.
		string challengeTitle = mTitleText.GetText((int)challengeType, PlayerType.MainPlayer);
		ShowSplash(challengeTitle, string.Empty);
	}
}
