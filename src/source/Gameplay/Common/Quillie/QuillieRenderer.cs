/*
 * Draws every registered quillie in one draw call, using a single dynamic mesh with a quad for
 * each quillie, up to quillieMaxCount. QuillieCameraUpdate calls UpdateCamera before each cull,
 * and it runs three steps in order. First, UpdateMaterial moves the sprite animation forward and
 * passes that frame's texture, the camera's axes and the size data to the material. Next,
 * UpdateMesh writes each registered transform's position and up vector into that quillie's quad.
 * Finally, DrawMesh submits the mesh in world space. Each quad's four vertices share one point and
 * the mesh carries no quad size, so the corner UVs and the material's vectors are all the shader
 * receives to build the quad.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

//https://docs.unity3d.com/2018.1/Documentation/Manual/GPUDrivenRendering.html

public class QuillieRenderer : DestroyableMonoBehaviourSingleton<QuillieRenderer>
{
    public Shader quillieShader2D;
    public Shader quillieShader3D;
    public Sprite[] quillieSprite;
    public float animationSpeed = 30.0f;

    public float quillieScale = 0.5f;

    public Vector3 quillieOffset = Vector3.zero;

    public DevBool DrawInEditorCamera = false;

    /// <summary>
    /// Hard cap on quads. Quillies registered beyond 400 are skipped in UpdateMesh.
    /// </summary>
    public const int quillieMaxCount = 400;

    /// <summary>
    /// Two extra vertices placed at minus and plus this size fix the mesh bounds to a box 4000
    /// units wide. Unused quads are parked at the negative corner, inside those bounds.
    /// </summary>
    private static readonly Vector3 sBoundsSize = new Vector3(2000.0f, 2000.0f, 2000.0f);
    private static readonly Vector3 sOutOfSightPosition = -sBoundsSize;
    private HashSet<Transform> mQuillies = new HashSet<Transform>();
    private int activeCount = 0;
    private Mesh quillieMesh;
    private Material quillieMaterial;

    /// <summary>
    /// Four vertices per quillie plus the two bounds vertices: 400 × 4 + 2 = 1602. These arrays are
    /// rewritten and re-uploaded on every UpdateMesh call.
    /// </summary>
    Vector3[] position = new Vector3[quillieMaxCount * 4 + 2];
    Vector3[] normal = new Vector3[quillieMaxCount * 4 + 2];
    private int quillieScaleOffset;
    private int cameraForward;
    private int cameraRight;
    private float frame;
    private Texture[] spriteTexture;
    private Vector2[] spriteTextureScale;
    private Vector2[] spriteTextureOffset;
    private Vector4[] spriteScaleOffset;

    /// <summary>
    /// Uses the 2D shader unless a WorldInfo singleton exists and reports a 3D scene.
    /// </summary>
    private Shader QuillieShader { get { return DestroyableMonoBehaviourSingleton<WorldInfo>.exists ?
            (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D ? quillieShader2D : quillieShader3D) : quillieShader2D; } }

    protected override void Awake()
    {
        base.Awake();

        SetupMaterial();
        SetupMesh();
    }

    private void SetupMaterial()
    {
        spriteTexture = new Texture[quillieSprite.Length];
        spriteTextureScale = new Vector2[quillieSprite.Length];
        spriteTextureOffset = new Vector2[quillieSprite.Length];
        spriteScaleOffset = new Vector4[quillieSprite.Length];

        for (int i = 0; i < quillieSprite.Length; i++)
        {
            Sprite sprite = quillieSprite[i];
            Texture texture = sprite.texture;
            float textureWidth = (float)texture.width;
            float textureHeight = (float)texture.height;

            spriteTexture[i] = texture; //Note: Atlassing the textures causes issues, so just keep them as is.
            Rect rect = sprite.textureRect;
            // Converts the sprite's pixel rectangle into UV offset and scale. Example: a 64×64
            // sprite at (128, 0) in a 256×256 texture gives offset (0.5, 0) and scale (0.25,
            // 0.25).
            spriteTextureOffset[i] = new Vector2(rect.x / textureWidth, rect.y / textureHeight);
            spriteTextureScale[i] = new Vector2(rect.width / textureWidth, rect.height / textureHeight);
            Vector2 squareSpriteSize = sprite.pivot;
            Vector2 nonSquareOffset = sprite.textureRectOffset;
            // xy is the textureRectOffset minus the pivot and zw is the rectangle size, all in
            // pixels. UpdateMaterial scales this vector by quillieScale.
            spriteScaleOffset[i] = new Vector4(nonSquareOffset.x - squareSpriteSize.x, nonSquareOffset.y - squareSpriteSize.y, rect.width, rect.height);
        }

        cameraForward = Shader.PropertyToID("_CameraForward");
        cameraRight = Shader.PropertyToID("_CameraRight");
        quillieScaleOffset = Shader.PropertyToID("_QuillieScaleOffset");

        quillieMaterial = new Material(QuillieShader);
        // Requires at least one sprite. Indexing quillieSprite[0] throws on an empty array.
        quillieMaterial.mainTexture = quillieSprite[0].texture;
    }

    private void SetupMesh()
    {
        quillieMesh = new Mesh();
        quillieMesh.name = "Quillie Instance Mesh";
        quillieMesh.MarkDynamic();

        Vector2[] uv = new Vector2[quillieMaxCount * 4 + 2];

        int[] indices = new int[quillieMaxCount * 6];

        for (int i = 0; i < quillieMaxCount; i++)
        {
            int vertexOffset = i * 4;
            int indexOffset = i * 6;

            // Every quad starts parked and degenerate, with all four corners at one out-of-sight
            // point and zero normals.
            position[vertexOffset] = sOutOfSightPosition;
            position[vertexOffset + 1] = sOutOfSightPosition;
            position[vertexOffset + 2] = sOutOfSightPosition;
            position[vertexOffset + 3] = sOutOfSightPosition;

            normal[vertexOffset] = Vector3.zero;
            normal[vertexOffset + 1] = Vector3.zero;
            normal[vertexOffset + 2] = Vector3.zero;
            normal[vertexOffset + 3] = Vector3.zero;

            uv[vertexOffset] = new Vector2(0.0f, 0.0f);
            uv[vertexOffset + 1] = new Vector2(0.0f, 1.0f);
            uv[vertexOffset + 2] = new Vector2(1.0f, 1.0f);
            uv[vertexOffset + 3] = new Vector2(1.0f, 0.0f);

            // Two triangles for each quad: (0,1,2) and (0,2,3).
            indices[indexOffset] = vertexOffset;
            indices[indexOffset + 1] = vertexOffset + 1;
            indices[indexOffset + 2] = vertexOffset + 2;
            indices[indexOffset + 3] = vertexOffset;
            indices[indexOffset + 4] = vertexOffset + 2;
            indices[indexOffset + 5] = vertexOffset + 3;
        }

        activeCount = 0;

        // These two vertices are not referenced by any triangle. They exist only so that
        // RecalculateBounds yields the fixed large box, which keeps the mesh from being culled
        // wherever the quillies are.
        position[quillieMaxCount * 4] = -sBoundsSize;
        position[quillieMaxCount * 4 + 1] = sBoundsSize;
        normal[quillieMaxCount * 4] = Vector3.up;
        normal[quillieMaxCount * 4 + 1] = Vector3.up;
        uv[quillieMaxCount * 4] = Vector2.zero;
        uv[quillieMaxCount * 4 + 1] = Vector2.zero;

        quillieMesh.vertices = position;
        quillieMesh.normals = normal;
        quillieMesh.uv = uv;
        quillieMesh.triangles = indices;
        quillieMesh.RecalculateBounds();
    }

    private void DrawMesh(Camera camera)
    {
        if (activeCount > 0)
        {
            // We draw the mesh with the given material. We don't give a transform but use world-space vertices, and pass the camera that we need to draw in.
            Graphics.DrawMesh(quillieMesh, Matrix4x4.identity, quillieMaterial, 0, DrawInEditorCamera == false ? camera : null, 0, null, false, false);
        }
    }

    private void UpdateMaterial(Camera gameCamera)
    {
        // The frame moves forward by animationSpeed frames per second and wraps at the sprite
        // count. Example: with 8 sprites at 30 fps and a 0.1 s delta, frame 6.5 becomes 9.5 % 8 =
        // 1.5, which shows sprite 1.
        frame = (frame + animationSpeed * Time.deltaTime) % quillieSprite.Length;

        if (quillieMaterial.shader != QuillieShader)
        {
            // Swaps the shader in place when the scene's 2D/3D state changes after Awake.
            quillieMaterial.shader = QuillieShader;
        }

        int index = Mathf.FloorToInt(frame) % quillieSprite.Length;

        quillieMaterial.mainTexture = spriteTexture[index];
        quillieMaterial.mainTextureOffset = spriteTextureOffset[index];
        quillieMaterial.mainTextureScale = spriteTextureScale[index];

        quillieMaterial.SetVector(quillieScaleOffset, spriteScaleOffset[index] * quillieScale);

        quillieMaterial.SetVector(cameraForward, gameCamera.transform.forward);
        quillieMaterial.SetVector(cameraRight, gameCamera.transform.right);
    }

    private void UpdateMesh()
    {
        int quillieCount = 0;

        foreach (Transform quillieTransform in mQuillies)
        {
            // HashSet order decides which quillies get drawn once the cap is reached.
            if (quillieCount >= quillieMaxCount)
            {
                break;
            }

            Vector3 origin = quillieTransform.position + quillieOffset;
            Vector3 up = quillieTransform.up;
            for (int i = 0; i < 4; i++)
            {
                position[quillieCount * 4 + i] = origin;
                normal[quillieCount * 4 + i] = up;
            }

            ++quillieCount;
        }

        // Clear old quillies
        for (int i = quillieCount * 4; i < activeCount * 4; i++)
        {
            position[i] = sOutOfSightPosition;
            normal[i] = Vector3.zero;
        }

        quillieMesh.vertices = position;
        quillieMesh.normals = normal;

        activeCount = quillieCount;
    }

    public void RegisterQuillie(BasePickup quill)
    {
        // Keyed on the pickup's Dynamic transform. Registering the same pickup twice keeps one
        // entry.
        mQuillies.Add(quill.Dynamic.transform);
    }

    public void UnregisterQuillie(BasePickup quill)
    {
        mQuillies.Remove(quill.Dynamic.transform);
    }

    public void UpdateCamera(Camera camera)
    {
        UpdateMaterial(camera);
        UpdateMesh();
        DrawMesh(camera);
    }
}
