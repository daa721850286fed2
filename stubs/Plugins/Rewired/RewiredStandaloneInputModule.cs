// Replacement of Rewired: RewiredStandaloneInputModule, the UI input module that navigates with the Rewired players' actions.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : StandaloneInputModule
	{
		public int[] RewiredPlayerIds = { 0 };

		public bool UseRewiredSystemPlayer { get; set; }

		public RewiredStandaloneInputModule()
		{
			horizontalAxis = "UIHorizontal";
			verticalAxis = "UIVertical";
			submitButton = "UISubmit";
			cancelButton = "UICancel";
		}

		protected override void Awake()
		{
			base.Awake();
			RewiredInput rewiredInput = GetComponent<RewiredInput>();
			if (rewiredInput == null)
				rewiredInput = gameObject.AddComponent<RewiredInput>();
			rewiredInput.module = this;
			inputOverride = rewiredInput;
		}

		internal IEnumerable<Player> Players()
		{
			if (UseRewiredSystemPlayer)
			{
				yield return ReInput.players.GetSystemPlayer();
				yield break;
			}
			foreach (int id in RewiredPlayerIds)
			{
				Player player = id == ReInput.SystemPlayerId || (id >= 0 && id < ReInput.players.playerCount) ? ReInput.players.GetPlayer(id) : null;
				if (player != null)
					yield return player;
			}
		}
	}

	public class RewiredInput : BaseInput
	{
		internal RewiredStandaloneInputModule module;

		public override float GetAxisRaw(string axisName)
		{
			InputAction action = ReInput.mapping.GetAction(axisName);
			if (action == null || module == null)
				return 0f;
			float result = 0f;
			foreach (Player player in module.Players())
			{
				float value = player.GetAxisRaw(action.id);
				if (Mathf.Abs(value) > Mathf.Abs(result))
					result = value;
			}
			return result;
		}

		public override bool GetButtonDown(string buttonName)
		{
			InputAction action = ReInput.mapping.GetAction(buttonName);
			if (action == null || module == null)
				return false;
			foreach (Player player in module.Players())
			{
				if (player.GetButtonDown(action.id))
					return true;
			}
			return false;
		}
	}
}
