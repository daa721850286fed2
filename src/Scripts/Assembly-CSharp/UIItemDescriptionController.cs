using UnityEngine;

public class UIItemDescriptionController : MonoBehaviour
{
    public UITextController itemTitle;
    public UIImageController itemPreview;
    public UITextController itemDescription;

    public void UpdateDescription(string title, Sprite preview, string description)
    {
        gameObject.SetActive(true);

        itemTitle.Text = title;
        itemPreview.TheSprite = preview;
        itemPreview.Visible = true;
        itemDescription.Text = description;
    }
}
