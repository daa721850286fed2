/*
 * Shows the destination side of a portal and teleports colliders through it. Start builds a hidden
 * child camera that renders into a screen-sized texture on this object's material. Each LateUpdate
 * enables that camera only while the main camera is on the viewing side and can see the portal,
 * and places it by mapping the main camera's pose from the source frame into the destination
 * frame. The trigger callbacks apply the same mapping to colliders.
 */
using UnityEngine;


public class Portal : MonoBehaviour {
	/// <summary>
	/// Each Start takes this shared counter and increments it, so each new portal camera draws
	/// after the ones created before it.
	/// </summary>
	private static int depth = 1;
    public Transform target;
    public Vector3 sourcePos;
    public Vector3 sourceDir;
    public Quaternion sourceQuat;
    public Quaternion sourceQuatInv;
    public Vector3 destPos;
    public Vector3 destDir;
    public Quaternion destQuat;
    public Quaternion destQuatInv;
    Camera portalCamera;
    Camera mainCamera;
    Renderer m_renderer;
    Material material;
    Collider m_collider;
    private void Awake()
    {
        m_collider = GetComponent<Collider>();
    }
    // Use this for initialization
	void Start () 
	{
        mainCamera = Camera.main;
        GameObject cameraObject = new GameObject("PortalCamera");
        cameraObject.transform.parent = transform;            
        portalCamera = cameraObject.AddComponent<Camera>();
        portalCamera.clearFlags = CameraClearFlags.Depth;
        portalCamera.depth = depth++;
        portalCamera.nearClipPlane = mainCamera.nearClipPlane;
        portalCamera.farClipPlane = mainCamera.farClipPlane;
        cameraObject.SetActive(false);

        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        RenderTexture renderTexture = new RenderTexture(screenWidth, screenHeight, 32, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
        renderTexture.name = "PortalTexture";
        portalCamera.targetTexture = renderTexture;
        m_renderer = GetComponent<Renderer>();
        material = new Material(Shader.Find("Utility/Portal3"));
        material.name = "Portal Material";
        material.mainTexture = renderTexture;
		// A negative V scale flips the texture vertically.
		material.mainTextureScale = new Vector2(1.0f,-1.0f);
        m_renderer.material = material;
	}

    private void LateUpdate()
    {
        var trans = mainCamera.transform;
        var camPos = trans.position;
        var camDir = sourcePos - camPos;

        // 互いに逆向きであれば以下の具合になる
        //
        //    /
        //   /
        //  *
        // /
        //
        //
        //    \
        //     \
        //      *
        //       \
        //
        // 連立方程式でむにむに解いて bool を出してもいいが...
        // 単に内積出した方が速いし稚拙に吐きます

        var isIper = Vector3.Dot(camDir, sourceDir) < 0.0f;
        // The camera is on the viewing side when the dot product is negative. For example,
        // sourceDir (0,0,1), the portal at the origin and the camera at z=2 give camDir (0,0,-2)
        // and a dot of -2. Only in that case is the frustum test run.
        if (isIper)
        {
            var renderer = GetComponent<Renderer>();
            var mainPlanes =
                GeometryUtility.CalculateFrustumPlanes(mainCamera);

            isIper = GeometryUtility.TestPlanesAABB(
                mainPlanes,
                renderer.bounds
            );
        }

        if (isIper)
        {
            // カメラの向きも計算して portal カメラに適用しておく

            var camRot = trans.rotation;
            var q180y = Quaternion.Euler(0, 180, 0);
            // The offset goes into source-local space, turns 180° about Y, then goes into
            // destination space. With identity rotations, destPos (10,0,0) and the camera at
            // (0,0,-2) relative to the source, the result is (10,0,2).
            portalCamera.transform.position =
                destQuat * (q180y * sourceQuatInv * (camPos - sourcePos)) + destPos;
            portalCamera.transform.rotation =
                destQuat * (q180y * sourceQuatInv * camRot);

            // ターゲットの view 行列を計算する (カメラから見た相対位置)

            var camMtx = portalCamera.transform.worldToLocalMatrix;

            // 近平面をここで計算して更新する

            float newNearClip = mainCamera.farClipPlane;
            var targetBounds = target.GetComponent<Renderer>().bounds;
            for (int i = 0; i < 8; ++i)
            {
                var pos = new Vector3(
                    ((i & 1) != 0) ? targetBounds.max.x : targetBounds.min.x,
                    ((i & 2) != 0) ? targetBounds.max.y : targetBounds.min.y,
                    ((i & 4) != 0) ? targetBounds.max.z : targetBounds.min.z
                );

                var posInCamera = camMtx.MultiplyPoint3x4(pos);
                if (newNearClip > posInCamera.z)
                {
                    newNearClip = posInCamera.z;
                }
            }

            // The near plane becomes the closest target-bounds corner in camera space, but never
            // less than the main camera's near plane. Corners at z 3..5 give 3, while a corner at
            // z -1 gives the main camera's near value.
            portalCamera.nearClipPlane =
                Mathf.Max(mainCamera.nearClipPlane, newNearClip);

            portalCamera.gameObject.SetActive(true);
        }
        else
        {
            portalCamera.gameObject.SetActive(false);
        }
    }

    void DoTeleport(Collider other)
    {
        Vector3 objè = other.transform.position;
        Quaternion objQ = other.transform.rotation;
        Quaternion rot180y = Quaternion.Euler(0, 180, 0);
        other.transform.position =
            destQuat * (rot180y * sourceQuatInv * (objè - sourcePos)) + destPos;
        other.transform.rotation =
            destQuat * (rot180y * sourceQuatInv * objQ);
    }

    void OnTriggerEnter(Collider other)
    {
        var tpos = other.transform.position;
        // Teleports only once the pivot is inside the collider bounds. OnTriggerStay repeats the
        // check, so an object that enters with its pivot outside is moved once the pivot crosses
        // in.
        if (m_collider.bounds.Contains(tpos))
        {
            DoTeleport(other);
        }
    }

    void OnTriggerStay(Collider other)
    {
        var tpos = other.transform.position;
        if (m_collider.bounds.Contains(tpos))
        {
            DoTeleport(other);
        }
    }
}
