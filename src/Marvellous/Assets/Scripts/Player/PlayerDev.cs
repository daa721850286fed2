/*
 * Holds only a private helper that fetches the PlayerAsk from a sibling PlayerLogic.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class PlayerDev : MonoBehaviour
{
    private PlayerAsk GetAsk()
    {
        PlayerLogic Logic = GetComponent<PlayerLogic>();
        return Logic.MyPlayerAsk;
    }
}
