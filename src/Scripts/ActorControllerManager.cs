/*
 * Maps actor names, case-insensitively, to the ActorController that answers for them and to
 * optional override transforms for speech placement. Start fills the lookups from a direct
 * controller list and from GUID references resolved through ActorControllerRegistry. Controllers
 * that share a name form a chain through their next field, with the latest registered at the head.
 * GetSpeechAnchor prefers an override and falls back to the head controller's speechAnchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ActorControllerManager : MonoBehaviour
{
	[Serializable]
	public class Override
	{
		[ActorName]
		public string actor;
		public Transform transform;
	}

	private ComponentLOD mActorComponentLOD;

	[SerializeField, HideInInspector]
	[FormerlySerializedAs("actorConfigList")]
	[FormerlySerializedAs("speechAnchorList")]
	private ActorController[] actorControllerList = new ActorController[0];

    [HideInInspector, SerializeField]
    private ActorControllerRef[] actorControllerRefs = new ActorControllerRef[0];

	public Override[] overrides = new Override[0];

	/// <summary>
	/// Stores only the GUID; the object field is not serialized, so after loading it is resolved
	/// lazily from the registry and then cached.
	/// </summary>
	[Serializable]
    private class ActorControllerRef
    {
        private ActorController _obj;

        [SerializeField]
        private string _guid;

        public ActorController obj
        {
            get
            {
                if (_obj == null && !string.IsNullOrEmpty(_guid))
                {
                    _obj = ActorControllerRegistry.Resolve(_guid);
                }

                return _obj;
            }
            set
            {
                _obj = value;
                if (_obj != null)
                {
                    _guid = _obj.GetGuid();
                }
                else
                {
                    _guid = null;
                }
            }
        }
    }

    Dictionary<string, ActorController> m_speechLookup = new Dictionary<string, ActorController>();
	Dictionary<string, Transform> m_overrideLookup = new Dictionary<string, Transform>();

	void Start()
    {
		for (int i = 0; i < this.actorControllerList.Length; i++)
		{
			ActorController actorController = this.actorControllerList[i];

			if (actorController != null)
                RegisterActorController(actorController);
        }

        for (int i = 0; i < this.actorControllerRefs.Length; i++)
        {
            ActorController actorController = this.actorControllerRefs[i].obj;

            if (actorController != null)
                RegisterActorController(actorController);
        }

		for (int i = 0; i < this.overrides.Length; i++)
		{
			// A later override for the same name replaces an earlier one, and overrides without a
			// transform are skipped.
			if (this.overrides[i].transform != null)
				m_overrideLookup[this.overrides[i].actor.ToUpperInvariant()] = this.overrides[i].transform;
		}

		mActorComponentLOD = GetComponent<ComponentLOD>();
	}

	/// <summary>
	/// The new controller becomes the head and points at the old head, so registering A then B
	/// makes lookups return B, with B.next being A.
	/// </summary>
	public void RegisterActorController(ActorController actorController)
	{
        string key = actorController.actor.ToUpperInvariant();
		ActorController current = null;

        if (m_speechLookup.TryGetValue(key, out current))
			actorController.next = current;

		m_speechLookup[key] = actorController;
	}

	public void UnregisterActorController(ActorController anchor)
    {
        string key = anchor.actor.ToUpperInvariant();

        // The name must already be registered, because the dictionary indexer throws
        // KeyNotFoundException otherwise.
        ActorController head = m_speechLookup[key];

		if (anchor == head)
        {
			if (anchor.next == null)
                m_speechLookup.Remove(key);
            else
                m_speechLookup[key] = anchor.next;
        }
        else
        {
			// Walks the chain from the head and relinks the predecessor of anchor past it; setting
			// pos to null ends the loop.
			ActorController pos = head;
			
            while (pos != null)
            {
                ActorController next = pos.next;

				if (next == anchor)
                {
                    pos.next = anchor.next;
                    pos = null;
                }
                else
                {
                    pos = next;
                }
            }
        }
	}

	public ActorController GetActorController(string actor)
    {
        string key = actor.ToUpperInvariant();
        ActorController speechAnchor = null;

        if (!m_speechLookup.TryGetValue(key, out speechAnchor))
			return null;

		return speechAnchor;
	}

	public Transform GetSpeechAnchor(string actor)
    {
        Transform speechAnchor = null;

        // An override wins, and with neither an override nor a registered controller the result is
        // null.
        if (!m_overrideLookup.TryGetValue(actor.ToUpperInvariant(), out speechAnchor))
        {
            ActorController controller = GetActorController(actor);
            
			if (controller != null)
                speechAnchor = controller.speechAnchor;
        }

        return speechAnchor;
    }
    
    public void EnableActorControllerComponentLOD(bool enable)
    {
        // The bool cast is Unity's existence check, so nothing happens when Start found no
        // ComponentLOD or has not run yet.
        if ((bool)mActorComponentLOD)
		{
			mActorComponentLOD.enabled = enable;
		}
    }
}
