/*
 * Menu controller that pushes its first screen as soon as it starts.
 */
using UnityEngine;

public class CreditsController : UiMenuController
{
    private void Start()
    {
        PushScreen(m_firstScreenController, true);
    }
}
