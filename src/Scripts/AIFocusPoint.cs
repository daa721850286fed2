using UnityEngine;

public class AIFocusPoint : MonoBehaviour {

}
