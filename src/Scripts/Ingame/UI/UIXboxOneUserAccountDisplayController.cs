using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Controller to handle when user account is displayed.
/// </summary>
public class UIXboxOneUserAccountDisplayController : MonoBehaviour
{
    #region Private Methods
    /// <summary>
    /// Hidden at start; it stays hidden until something else activates it.
    /// </summary>
    void Start()
    {
        //Make sure user account is hidden to start
        gameObject.SetActive(false);
    }
    #endregion

    #region Public Fields
    public RawImage avatar;
    public TextMeshProUGUI gamerTag;
    #endregion
}
