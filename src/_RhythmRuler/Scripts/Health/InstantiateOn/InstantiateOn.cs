using UnityEngine;

public abstract class InstantiateOn : MonoBehaviour
{
    public GameObject Prefab;
    public Vector3 Offset;

    protected GameObject Instantiate()
    {
        if (!Prefab)
        {
            return null;
        }

        return Instantiate(Prefab, transform.position + Offset, transform.rotation);
    }
}
