/*
 * Fills an NPC popup's name and description from the NPCInfo passed in.
 */
using UnityEngine;

public class NPCInfoController : UIViewController
{
    // Properties

    public UITextController Name;
    public UITextController Desc;

    private LocalisationGameUtility mNameGameUtility;
    private LocalisationGameUtility mDescGameUtility;

    public virtual void SetNPCInfo(NPCInfo npcInfo)
    {
        // Both helpers are built from the first NPCInfo and then reused, so later indices are
        // looked up in the first NPC's text tables.
        if (mNameGameUtility == null)
        {
            mNameGameUtility = new LocalisationGameUtility(npcInfo.NPCName.TextData);
        }

        if (mDescGameUtility == null)
        {
            mDescGameUtility = new LocalisationGameUtility(npcInfo.NPCDescription.TextData);
        }

        Name.Text = mNameGameUtility.GetText(npcInfo.NPCName.LocalisedTextIndex);
        Desc.Text = mDescGameUtility.GetText(npcInfo.NPCDescription.LocalisedTextIndex);
    }
}
