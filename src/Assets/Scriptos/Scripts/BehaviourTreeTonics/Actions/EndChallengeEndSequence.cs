/*
 * Behaviour tree action that tells the challenge end-sequence controller from its blackboard
 * parameter to end its sequence, then finishes in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
	[Name("End Challenge End Sequence")]
	public class EndChallengeEndSequence : ActionTask
	{
		public BBParameter<ChallengeLevelEndSequenceController>  ChallengeEndController;
		
		protected override void OnExecute()
		{
			base.OnExecute();
			ChallengeEndController.value.ChallengeLevelEndSequenceEnd();
			EndAction();
		}
	}
}
