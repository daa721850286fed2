using System.Collections.Generic;
using NodeCanvas.StateMachines;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

namespace Game.Tests
{
	public class CnvTests : TestScene
	{
		[Fact]
		public void CNV_04_AnimatorBoolTrackFollowsDominantClip()
		{
			int sitting = Animator.StringToHash("Sitting");
			int waving = Animator.StringToHash("Waving");
			TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
			AnimatorBoolTrack track = timeline.CreateTrack<AnimatorBoolTrack>("Pose");
			TimelineClip sit = track.CreateClip<AnimatorBoolClip>();
			sit.start = 0.0;
			sit.duration = 0.5;
			((AnimatorBoolClip)sit.asset).template.parameterId = sitting;
			TimelineClip wave = track.CreateClip<AnimatorBoolClip>();
			wave.start = 0.5;
			wave.duration = 0.5;
			((AnimatorBoolClip)wave.asset).template.parameterId = waving;

			Animator animator = Add<Animator>("Trowzer");
			PlayableDirector director = Add<PlayableDirector>("Cutscene");
			director.playOnAwake = false;
			director.playableAsset = timeline;
			director.SetGenericBinding(track, animator);
			director.Play();

			Seconds(0.25f);
			Assert.True(animator.GetBool(sitting));
			Assert.False(animator.GetBool(waving));

			Seconds(0.5f);
			Assert.False(animator.GetBool(sitting));
			Assert.True(animator.GetBool(waving));
		}

		static void Press(Rewired.Player pad, int action)
		{
			pad.SetButtonState(action, true);
			Frames(2);
			pad.SetButtonState(action, false);
			Frames(1);
		}

		[Fact]
		public void CNV_02_QuestionPicksAcceptOrDeclineAfterItsSelectionDelay()
		{
			Add<SystemManager>("System");
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.AnyInput);
			GameObject go = new GameObject("Question");
			go.SetActive(false);
			GameObject root = new GameObject("Question root");
			root.transform.SetParent(go.transform, false);
			QuestionController question = go.AddComponent<QuestionController>();
			question.root = root;
			question.canvas = go.AddComponent<Canvas>();
			question.selectionDelay = 0.5f;
			go.SetActive(true);
			Frames(1);
			Assert.False(question.IsQuestionVisible());
			List<ConversationManager.Conversation.DialogOption> picked = new List<ConversationManager.Conversation.DialogOption>();
			EventDispatcher<ConversationOptionPicked>.Subscribe(e => picked.Add(e.mOption));

			question.EnableDialog(true);
			Assert.True(question.IsQuestionVisible());
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Empty(picked);
			Seconds(0.5f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(new[] { ConversationManager.Conversation.DialogOption.Accept }, picked);
			Assert.False(question.IsQuestionVisible());

			question.EnableDialog(true);
			Seconds(0.6f);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Assert.Equal(ConversationManager.Conversation.DialogOption.Decline, picked[1]);
			Assert.False(question.IsQuestionVisible());
		}
		[Fact]
		public void CNV_03_ConversationSceneWaitsForItsTransitionAndMarksMidConversation()
		{
			InteractionManager interactions = Add<InteractionManager>("InteractionManager");
			FSMOwner npc = Add<FSMOwner>("Npc");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState begin = fsm.AddActionState("Begin");
			begin.AddAction(new SetConversationSceneActive { Active = true });
			ActionState talk = fsm.AddActionState("Talk");
			talk.AddAction(new SetConversationSceneActive { Active = false, WaitForTransitionToEnd = false });
			ActionState idle = fsm.AddActionState("Idle");
			idle.repeatStateActions = true;
			begin.AddTransition(talk);
			talk.AddTransition(idle);
			npc.behaviour = fsm;
			Frames(2);
			Assert.True(interactions.MidConversation);

			EventDispatcher<ConversationTransitionStartedEvent>.Dispatch(new ConversationTransitionStartedEvent());
			Frames(2);
			Assert.Equal("Begin", npc.currentRootStateName);

			EventDispatcher<ConversationTransitionEndedEvent>.Dispatch(new ConversationTransitionEndedEvent());
			Frames(2);
			Assert.Equal("Talk", npc.currentRootStateName);
			Assert.True(interactions.MidConversation);

			EventDispatcher<ConversationTransitionStartedEvent>.Dispatch(new ConversationTransitionStartedEvent());
			Frames(2);
			Assert.Equal("Idle", npc.currentRootStateName);
			Assert.False(interactions.MidConversation);
		}
	}
}
