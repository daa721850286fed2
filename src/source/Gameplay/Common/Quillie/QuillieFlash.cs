/*
 * Flashes a group of QuillPickups by toggling their visibility together, and plays the flash
 * effect on each hide step. The cache holds child pickups, inactive ones included, plus any passed
 * to AddQuill. DoReset rebuilds the cache from children alone, so quills added by AddQuill are
 * dropped.
 */
using System.Collections.Generic;

public class QuillieFlash : ObjectFlash, IResettable
{
    protected List<QuillPickup> mQuills = new List<QuillPickup>();

    protected override void CacheRenderers()
    {
        mQuills.AddRange(gameObject.GetComponentsInChildren<QuillPickup>(true));
    }

    public void DoReset()
    {
        mQuills.Clear();
        CacheRenderers();
    }

    public void AddQuill(QuillPickup quill)
    {
        mQuills.Add(quill);
    }

    protected override void DoFlash(bool visible)
    {
        if (visible == false)
        {
            PlayFlashFX();
        }

        for (int i = 0; i < mQuills.Count; i++)
        {
            mQuills[i].SetVisible(visible);
        }
    }
}
