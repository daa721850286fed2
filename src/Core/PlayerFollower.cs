/*
 * Each frame, moves this object to a point between player 0 and the ProCamera2D camera, blended
 * separately per axis. Both transforms are cached once in Start.
 */
using UnityEngine;

public class PlayerFollower : MonoBehaviour
{
    
    [Range(0f, 1f)] [SerializeField] private float CamXWeight;
    [Range(0f, 1f)] [SerializeField] private float CamYWeight;
    [Range(0f, 1f)] [SerializeField] private float CamZWeight;

    private Transform mPlayerTransform;
    private Transform mCamTransform;

    // Start is called before the first frame update
    void Start()
    {
        mPlayerTransform = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).transform;
        mCamTransform = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = mPlayerTransform.position;
        Vector3 camPos = mCamTransform.position;
        
        // Weight 0 keeps the axis on the player and 1 puts it on the camera. For example, player x
        // 2, camera x 10 and weight 0.25 give 2 + 0.25 * 8 = 4.
        float x = Mathf.Lerp(playerPos.x, camPos.x, CamXWeight);
        float y = Mathf.Lerp(playerPos.y, camPos.y, CamYWeight);
        float z = Mathf.Lerp(playerPos.z, camPos.z, CamZWeight);

        transform.position = new Vector3(x, y, z);
    }
}
