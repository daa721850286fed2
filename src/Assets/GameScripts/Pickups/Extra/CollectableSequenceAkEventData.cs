/*
 * An asset holding an ordered list of Wwise events for a collect sequence, plus an optional
 * separate event for collecting all of them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CollectableSequenceAkEventData", menuName = "Briveria/Collectable Sequence AkEvent Data", order = 1000)]
public class CollectableSequenceAkEventData : ScriptableObject
{	
	public AK.Wwise.Event[] AkEventSequence;

	public bool UniqueCollectAllEvent;
	public AK.Wwise.Event CollectAllAkEvent;
}
