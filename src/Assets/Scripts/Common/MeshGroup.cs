using UnityEngine;

public class MeshGroup : MonoBehaviour
{
}
