/// <summary>
/// This class controls the description of each Tonic that displays inside
/// either cauldron or vendi. 
/// </summary>

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a tonic's title, preview, description, price and quill bonus. A null tonic is replaced by
/// EmptyTonic, and a tonic that is not unlocked by LockedTonic. While active, it redraws the
/// current tonic whenever DesktopControllersUpdatedEvent arrives.
/// </summary>
public class TonicDescriptionController : UIItemDescriptionController
{
    public UITextController ItemPrice;
    public UITextController QuillBonus;
    public Sprite MoneyIcon;
    public Sprite InvalidIcon;
    /// <summary>
    /// Sentinel multiplier value that SetQuillBonusStyle renders as "?" in white.
    /// </summary>
    private static int mInvalidQuillBonus = -100000;
    public TextData TonicText;
    public Tonic EmptyTonic;
    public Tonic LockedTonic;

    public Color PositiveMultiplierColor;
    public Color NegativeMultiplierColor;

    public UIImageController QuillieImage;
    public UIImageController IncompatibleImage;

    private LocalisationGameUtility mTonicConversationGameUtility;
    private Tonic mTonic;

    void Start()
    {
        mTonicConversationGameUtility = new LocalisationGameUtility(TonicText, false);

        EventDispatcher<DesktopControllersUpdatedEvent>.Subscribe(OnDesktopControllersUpdatedEvent);
    }

    void OnDestroy()
    {
        EventDispatcher<DesktopControllersUpdatedEvent>.Unsubscribe(OnDesktopControllersUpdatedEvent);
    }

    private void SetItem(string title, Sprite preview, string description, int itemPrice, float quillBonus, bool showState, bool purchased, bool compatitble)
    {
        UpdateDescription(title, preview, description);
        // A price of -1 gives empty text. Other prices get group separators, so 12500 shows as
        // "12,500".
        ItemPrice.Text = itemPrice == -1 ? string.Empty : string.Format("{0:#,##0.##}", itemPrice);
        if (showState)
        {
            // The quillie icon marks a real tonic not yet purchased. The incompatible icon appears
            // only on a purchased tonic that fails the combination check with the equipped set.
            QuillieImage.Visible = !purchased;
            IncompatibleImage.Visible = purchased && !compatitble;
        }
        else
        {
            QuillieImage.Visible = false;
            IncompatibleImage.Visible = false;
        }
        SetQuillBonusStyle(quillBonus);
    }

    public void UpdateDesciption(Tonic tonic)
    {
        TonicManager tonicManager = TonicManager.instance;
        mTonic = tonic == null ? EmptyTonic : tonic;

        if (mTonic != EmptyTonic)
        {
            // Runs only for non-empty tonics, so EmptyTonic is never passed to the unlock check.
            mTonic = !tonicManager.IsTonicUnlocked(mTonic) ? LockedTonic : mTonic;
        }

        string title = mTonicConversationGameUtility.GetText(mTonic.NameIndex, PlayerType.MainPlayer);
        Sprite previewTexture = mTonic.Preview;
        string description = mTonicConversationGameUtility.GetText(mTonic.DescriptionIndex, PlayerType.MainPlayer);
        int itemPrice = -1;
        
        // False for both placeholders. That suppresses the purchase and compatibility lookups, the
        // price and both state icons.
        bool showState = mTonic != EmptyTonic && mTonic != LockedTonic;
        bool isPurchased = showState && tonicManager.IsTonicPurchased(mTonic);
        bool isCompatible = showState && tonicManager.CheckTonicCombinationIsValidWithEquipped(mTonic);

        // The preview is fully opaque only when the tonic is both purchased and compatible;
        // otherwise its alpha is 0.5.
        SetIconAsActive(isPurchased && isCompatible);

        if (showState)
        {
            // A purchased tonic gets -1, which SetItem turns into an empty price.
            itemPrice = isPurchased ? -1 : mTonic.UnlockPrice;
        }
        SetItem(title, previewTexture, description, itemPrice, mTonic.QuillMultiplier, showState, isPurchased, isCompatible);

        // Rotates the title 180 degrees about z for tonics flagged UpsideDownTitle, and resets it
        // to zero rotation otherwise.
        itemTitle.transform.eulerAngles = mTonic.UpsideDownTitle ? new Vector3(0.0f, 0.0f, 180.0f) : Vector3.zero;
    }

    public void SetIconAsActive(bool enabled)
    {
        itemPreview.Alpha = enabled ? 1.0f : 0.5f;
    }

    private void SetQuillBonusStyle(float quillBonus)
    {
        bool isValid = quillBonus != mInvalidQuillBonus;
        string prefix = string.Empty;
        QuillBonus.Color = Color.white;

        if (isValid)
        {
            if (quillBonus < 0)
            {
                QuillBonus.Color = NegativeMultiplierColor;
            }
            else if (quillBonus > 0)
            {
                QuillBonus.Color = PositiveMultiplierColor;
            }

            // Zero gets a "+" but keeps the white colour: 0 shows as "+0" in white, 1.5 as "+1.5"
            // in the positive colour, and -2 as "-2" in the negative colour, with the minus sign
            // coming from the number itself.
            if (quillBonus >= 0)
            {
                prefix = "+";
            }
        }

        QuillBonus.Text = !isValid ? "?" : prefix + quillBonus;
    }

    private void OnDesktopControllersUpdatedEvent(DesktopControllersUpdatedEvent ev)
    {
        if (gameObject.activeInHierarchy)
        {
            // Re-renders the stored tonic. If nothing was shown yet, mTonic is null and the empty
            // placeholder is displayed.
            UpdateDesciption(mTonic);
        }
    }
}
