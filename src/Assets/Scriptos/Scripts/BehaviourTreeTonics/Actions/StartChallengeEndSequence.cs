/*
 * Behaviour tree action that tells the challenge end-sequence controller from its blackboard
 * parameter to start its sequence, then finishes in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Start Challenge End Sequence")]
	public class StartChallengeEndSequence : ActionTask
	{
		public BBParameter<ChallengeLevelEndSequenceController>  ChallengeEndController;

		protected override void OnExecute()
		{
			base.OnExecute();
			ChallengeEndController.value.ChallengeLevelEndSequenceStart();
			EndAction();
		}
	}
}
