using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraEffectsRenderer : MonoBehaviour
{
    private List<CameraEffectGroup> mEffectGroups = new List<CameraEffectGroup>();
    private List<CameraEffectApplyMaterial> mActiveEffects = new List<CameraEffectApplyMaterial>();

    public void RegisterEffectGroup(CameraEffectGroup effectGroup)
    {
        if (effectGroup != null && !mEffectGroups.Contains(effectGroup))
        {
            mEffectGroups.Add(effectGroup);
        }
    }

    public void UnregisterEffectGroup(CameraEffectGroup effectGroup)
    {
        mEffectGroups.Remove(effectGroup);
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        mActiveEffects.Clear();
        for (int i = 0; i < mEffectGroups.Count; i++)
        {
            CameraEffectGroup group = mEffectGroups[i];
            if (group == null || !group.isActiveAndEnabled)
            {
                continue;
            }
            for (int j = 0; j < group.Effects.Count; j++)
            {
                CameraEffectApplyMaterial effect = group.Effects[j];
                if (effect != null && effect.isActiveAndEnabled)
                {
                    mActiveEffects.Add(effect);
                }
            }
        }

        if (mActiveEffects.Count == 0)
        {
            Graphics.Blit(source, destination);
            return;
        }

        RenderTexture current = source;
        for (int i = 0; i < mActiveEffects.Count; i++)
        {
            bool last = i == mActiveEffects.Count - 1;
            RenderTexture target = last ? destination : RenderTexture.GetTemporary(source.width, source.height);
            mActiveEffects[i].OnRenderImage(current, target);
            if (current != source)
            {
                RenderTexture.ReleaseTemporary(current);
            }
            current = target;
        }
    }
}
