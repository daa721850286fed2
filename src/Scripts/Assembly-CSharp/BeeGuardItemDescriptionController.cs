/*
 * Extends the item description panel with a bee model: after the base update it hides the preview
 * image when no sprite is given and passes the bee data to the model.
 */
using UnityEngine;

public class BeeGuardItemDescriptionController : UIItemDescriptionController
{
    public UIBeePrefabController BeePrefabController;

    public void UpdateDescription(string title, Sprite preview, string description, BeeGuardData beeGuardData)
    {
        UpdateDescription(title, preview, description);
        itemPreview.Visible = (preview != null);
        BeePrefabController.BeeGuardData = beeGuardData; // Must go after UpdateDescription (is SetActive call)
    }
}
