using UnityEngine;

/// <summary>
/// Has no behaviour of its own; Awake is empty.
/// </summary>
public class PortalCamera : MonoBehaviour {

    // Use this for initialization
    void Awake () {
		
	}
}
