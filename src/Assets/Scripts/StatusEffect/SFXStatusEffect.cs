/*
 * One-shot status effect that posts a Wwise event on activation. The event goes to a pooled
 * detached sound object placed at the owner when the data names one, and otherwise to the owner's
 * audio object.
 */
using UnityEngine;

public class SFXStatusEffect : StatusEffect
{
	public SFXStatusEffect(StatusEffectData data)
		: base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		// base.Activate fails if this instance is already active or the owner is missing, and then
		// nothing plays.
		if (base.Activate(owner, hitInfo))
		{
			SFXStatusEffectData sFXStatusEffectData = (SFXStatusEffectData)mBaseData;
			if (sFXStatusEffectData.Event.IsValid())
			{
				// The pooled object is spawned at the owner's position and rotation, and the event
				// is posted on it instead of on the owner.
				if ((bool)sFXStatusEffectData.DetachedSoundObject)
				{
					GameObject gameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(sFXStatusEffectData.DetachedSoundObject, owner.transform.position, owner.transform.rotation).gameObject;
					AudioEngine.PostEvent((WwiseID)sFXStatusEffectData.Event.Name, gameObject);
				}
				else
				{
					// Falls back to the owner's GameObject when StatusEffects found no AkGameObj.
					AudioEngine.PostEvent((WwiseID)sFXStatusEffectData.Event.Name, owner.AudioObject ? owner.AudioObject.gameObject : owner.gameObject);
				}
			}
		}
		// Always false, so StatusEffects does not keep the effect; the sound is fire-and-forget.
		return false;
	}
}
