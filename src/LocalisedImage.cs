/*
 * Swaps an Image's sprite to match the profile language, once on Start and again on each
 * TextReloadedEvent.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
[DisallowMultipleComponent]
public class LocalisedImage : MonoBehaviour 
{
    public Sprite westernImage;
    public Sprite chineseImage;
    public Sprite japaneseImage;
    public Sprite koreanImage;
    
    private Image image;
    
    private void Awake()
    {
        image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start () 
    {   
        UpdateImage();
        
        EventDispatcher<TextReloadedEvent>.Subscribe(OnTextReloadedEvent);
    }
    
    private void OnDestroy()
    {
        EventDispatcher<TextReloadedEvent>.Unsubscribe(OnTextReloadedEvent);
    }
    
    private void OnTextReloadedEvent(TextReloadedEvent ev)
    {
        UpdateImage();
    }
    
    private void UpdateImage()
    {
        // The Image is fetched again here in case UpdateImage runs before Awake has cached it.
        if(image == null)
            image = GetComponent<Image>();        
        
        SystemManager sys = SystemManager.instance;
        // Without a SystemManager the language is taken as English, which selects westernImage.
        SystemLanguage language = ( sys ? sys.GetProfileLanguage() : SystemLanguage.English );
        // Only ChineseSimplified selects chineseImage. Any language not listed, including other
        // Chinese variants, falls through to westernImage.
        if (language == SystemLanguage.ChineseSimplified)
        {
            image.sprite = chineseImage;
        }
        else if (language == SystemLanguage.Japanese)
        {
            image.sprite = japaneseImage;
        }
        else if (language == SystemLanguage.Korean)
        {
            image.sprite = koreanImage;
        }
        else
        {
            image.sprite = westernImage;            
        }
    }
}
