/*
 * Builds a trail ribbon mesh from up to 25 cross-sections, here called extrusions, each a row of
 * TrailSegments vertices across the trail width lifted along the surface normal by Profile.
 * StartTrail clears the mesh and adds the first row, ExtrudeTrail appends more while AttachedTo is
 * set, and RecalculateIndices stitches neighbouring rows into quads. Each row can run a coroutine
 * that grows and shrinks it over LifeTime through LifeScale, lerping its vertices toward its
 * centre and its colour toward black. Once EndTrail detaches the trail and all lifetimes are
 * spent, the last coroutine to finish destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnailStickyTrail : MonoBehaviour
{
    //Trail profiles
    public float TrailWidth = 1.0f;
    [Range(0,1)]
    public float WidthRandomness = 0.1f;
    public int TrailSegments = 5;
    public float Height = 0.5f;
    public AnimationCurve Profile;

    /// <summary>
    /// Distance the stored extrusion centre is sunk below the surface along the normal.
    /// </summary>
    public float TrailNormalOffset = 0.1f;

    //Appear/disappear curves
    public AnimationCurve LifeScale;

    //UVs
    public Vector2 UVScale = new Vector2(1, 1);
    public float LifeTime;
    public float TimeVisible;

    private static readonly float sMaxExtrusions = 25;
    private static readonly float sMinScale = 0.01f;

    private SnailController mSnail;
    private MeshFilter mMeshFilter;
    private Destroy mDestroy;

    /// <summary>
    /// Filled in Awake with 25 reusable entries, of which only the first ExtrusionCount are live.
    /// Vertex i of extrusion e is at e × TrailSegments + i in the mesh lists.
    /// </summary>
    private List<ExtrusionData> mExtrusions = new List<ExtrusionData>();

    /// <summary>
    /// Working copies of the mesh data; GetFromMesh reloads them before appending so they match the
    /// mesh.
    /// </summary>
    private List<Vector3> mVertices = new List<Vector3>();
    private List<Color> mColors = new List<Color>();
    private List<Vector3> mNormals = new List<Vector3>();
    private List<Vector2> mUVs = new List<Vector2>();

    public int ExtrusionCount { get; private set; }

    public bool CanExtrude
    {
        get { return ExtrusionCount < sMaxExtrusions; }
    }

    public Level2DDirection Direction { get; private set; }

    public ExtrusionData LastExtrusion
    {
        // Needs ExtrusionCount of at least 1; at 0 the index is -1 and the list throws.
        get { return mExtrusions[ExtrusionCount - 1]; }
    }

    [HideInInspector]
    public Transform AttachedTo;

    private Mesh MyMesh
    {
        get
        {
            if(!mMeshFilter)
            {
                mMeshFilter = this.GetComponentWithAssert<MeshFilter>();
            }

            // In play mode the renderer's own mesh instance is edited; outside play mode the
            // shared asset is used.
            return Application.isPlaying ?
                mMeshFilter.mesh :
                mMeshFilter.sharedMesh;
        }
        set
        {
            if(Application.isPlaying)
            {
                mMeshFilter.mesh = value;
            }
            else
            {
                mMeshFilter.sharedMesh = value;
            }
        }
    }

    private void Awake()
    {
        mMeshFilter = this.GetComponentWithAssert<MeshFilter>();
        mDestroy = this.GetComponentWithAssert<Destroy>();

        MyMesh = new Mesh();
        for(int i = 0; i < sMaxExtrusions; i++)
        {
            mExtrusions.Add(new ExtrusionData());
        }
    }

    public void StartTrail(SnailController snail, Vector3 position, Vector3 normal, bool seamless)
    {
        mSnail = snail;
        Direction = mSnail.CurrentDirection;

        // Stops earlier scale coroutines so none of them write into the lists after they are
        // cleared.
        StopAllCoroutines();

        //Clean mesh and recalculate its data
        ExtrusionCount = 0;
        mVertices.Clear();
        mNormals.Clear();
        mUVs.Clear();
        mColors.Clear();
        
        MyMesh.Clear();
        ApplyToMesh();

        // The first row passes scaleUp false, so when not seamless it sits at minimum scale with
        // no coroutine.
        ExtrudeTrail(position, normal, false, seamless);
    }

    private void AddVertex(Vector3 pos, Vector3 normal, Vector2 uv, Color color)
    {
        mVertices.Add(pos);
        mNormals.Add(normal);
        mUVs.Add(uv);
        mColors.Add(color);
    }

    public void ExtrudeTrail(Vector3 position, Vector3 normal, bool scaleUp = true, bool seamless = false)
    {
        // Nothing is added once the trail is detached, inactive or at the 25-row cap.
        if(AttachedTo == null || !isActiveAndEnabled)
        {
            return;
        }
        else if(ExtrusionCount >= sMaxExtrusions)
        {
            return;
        }

        Vector3 localPos = transform.InverseTransformPoint(position);
        normal = normal.normalized;

        ExtrusionData extrusion = mExtrusions[ExtrusionCount];
        ExtrusionCount++;
        // Entries are reused objects, so edits through this reference update the list in place.
        extrusion.WidthScale = Random.Range(1 - WidthRandomness, 1);
        extrusion.SurfacePoint = position;
        // Pos is the surface point sunk by TrailNormalOffset; the new vertices below start from
        // the surface point itself, and ScaleExtrusion later rebuilds them around Pos.
        extrusion.Pos = position - (normal * TrailNormalOffset);
        extrusion.SurfaceNormal = normal;
        extrusion.Scale = 1;
        extrusion.Coroutine = null;
        extrusion.LifeTime = 0;

        // Reloads the lists from the mesh so the appended vertices follow the current ones.
        GetFromMesh();
        for(int i = 0; i < TrailSegments; ++i)
        {
            // U runs across the trail; for example, 5 segments give 0.1, 0.3 … 0.9. V is the
            // 1-based row number, and both are then scaled by UVScale.
            Vector2 uv = new Vector2((i + 0.5f) / TrailSegments, ExtrusionCount);
            uv.Scale(UVScale);
            AddVertex(GetExtrusionVertexPosition(localPos, normal, i, extrusion.WidthScale), normal, uv, Color.white);
        }

        ApplyToMesh();
        // Vertices go to the mesh before the indices are rebuilt, since the new triangles refer to
        // the new vertices.
        RecalculateIndices();

        if(seamless)
        {
            // Seamless rows start at full size; others start collapsed at sMinScale and only
            // animate when scaleUp is set.
            ScaleExtrusion(ExtrusionCount - 1, 1);
            extrusion.Coroutine = StartCoroutine(ScaleUpAndDownExtrusion(ExtrusionCount - 1));
        }
        else
        {
            ScaleExtrusion(ExtrusionCount - 1, sMinScale);
            if(scaleUp)
            {
                extrusion.Coroutine = StartCoroutine(ScaleUpAndDownExtrusion(ExtrusionCount - 1));
            }
        }
    }

    private Vector3 GetExtrusionVertexPosition(Vector3 localPos, Vector3 normal, int index, float zScale)
    {
        // The offset across Z is TrailWidth/2 minus one segment width per index, times the width
        // scale; for example, width 1 with 5 segments gives 0.5, 0.3, 0.1, -0.1, -0.3. Height
        // along the normal follows Profile at the segment's centre.
        float normalizedSegment = ((index + 0.5f) / TrailSegments);
        return localPos + (normal * Height * Profile.Evaluate(normalizedSegment)) +
            Vector3.forward * (TrailWidth * 0.5f - ((TrailWidth / TrailSegments) * index)) * zScale;
    }

    private void Update()
    {
        // Normals are recomputed from the triangles every frame, replacing those set in
        // ApplyToMesh.
        MyMesh.RecalculateNormals();
        MyMesh.RecalculateTangents();
    }

    private void GetFromMesh()
    {
        MyMesh.GetUVs(0, mUVs);
        MyMesh.GetNormals(mNormals);
        MyMesh.GetVertices(mVertices);
        MyMesh.GetColors(mColors);
    }

    private void ScaleExtrusion(int extrusionIndex, float scale)
    {
        ExtrusionData extrusion = mExtrusions[extrusionIndex];
        extrusion.Scale = scale;

        Vector3 localPos = transform.InverseTransformPoint(extrusion.Pos);
        for(int i = 0; i < TrailSegments; ++i)
        {
            // For example, extrusion 2 with 5 segments owns vertices 10 to 14.
            int vertIndex = extrusionIndex * TrailSegments + i;
            // Scale 1 gives the full shape in white; smaller values pull the row toward its centre
            // point and its colour toward black.
            mVertices[vertIndex] = Vector3.Lerp(localPos,
                GetExtrusionVertexPosition(localPos, extrusion.SurfaceNormal, i, extrusion.WidthScale),
                scale);

            mColors[vertIndex] = Color.Lerp(Color.black, Color.white, scale);
        }

        MyMesh.SetVertices(mVertices);
        MyMesh.SetColors(mColors);
    }

    private void ApplyToMesh()
    {
        MyMesh.SetVertices(mVertices);
        MyMesh.SetNormals(mNormals);
        MyMesh.SetUVs(0, mUVs);
        MyMesh.SetColors(mColors);
    }

    public void UpdateEndPosition()
    {
        // Needs an earlier row to move the last one; with fewer than two rows nothing changes.
        if(ExtrusionCount < 2)
        {
            return;
        }

        MyMesh.GetVertices(mVertices);

        ExtrusionData extrusion = mExtrusions[ExtrusionCount - 1];
        // Only the last extrusion's stored surface data follows the tracker's hit. The vertex list
        // is written back unchanged, so the new position shows in the mesh when ScaleExtrusion
        // next rebuilds this row.
        extrusion.SurfaceNormal = mSnail.Tracker.SurfaceHit.normal;
        extrusion.SurfacePoint = mSnail.Tracker.SurfaceHit.point;
        extrusion.Pos = extrusion.SurfacePoint - (extrusion.SurfaceNormal * TrailNormalOffset);
        mExtrusions[ExtrusionCount - 1] = extrusion;

        MyMesh.SetVertices(mVertices);
    }

    private void RecalculateIndices()
    {
        List<int> indices = new List<int>();

        // Each neighbouring pair of rows gives TrailSegments - 1 quads of two triangles; for
        // example, 3 rows and 5 segments make 2 × 4 × 6 = 48 indices.
        for(int extr = 0; extr < ExtrusionCount - 1; ++extr)
        {
            for(int i = 0; i < TrailSegments - 1; ++i)
            {
                int index = extr * TrailSegments + i;
                // Left-facing trails reverse the winding of both triangles, so the visible side is
                // kept when rows advance leftward.
                if(Direction == Level2DDirection.Right)
                {
                    //First face * direction
                    indices.Add(index);
                    indices.Add(index + TrailSegments);
                    indices.Add(index + TrailSegments + 1);
                    //Second face * direction
                    indices.Add(index);
                    indices.Add(index + TrailSegments + 1);
                    indices.Add(index + 1);
                }
                else
                {
                    //First face * direction
                    indices.Add(index);
                    indices.Add(index + TrailSegments + 1);
                    indices.Add(index + TrailSegments);
                    //Second face * direction
                    indices.Add(index);
                    indices.Add(index + 1);
                    indices.Add(index + TrailSegments + 1);
                }
            }
        }

        MyMesh.SetIndices(indices.ToArray(), MeshTopology.Triangles, 0);
    }

    private IEnumerator ScaleUpAndDownExtrusion(int index)
    {
        ExtrusionData extrusion = mExtrusions[index];
        
        // Counts LifeTime down each frame while the curve input runs from 0 to 1; for example,
        // LifeTime 2 with 1.5 left gives 0.25.
        extrusion.LifeTime = LifeTime;        
        while(extrusion.LifeTime > 0)
        {
            extrusion.LifeTime -= Time.deltaTime;
            float normalizedT = 1 - Mathf.Clamp01(extrusion.LifeTime / LifeTime);
            ScaleExtrusion(index, LifeScale.Evaluate(normalizedT));
            yield return Yielders.EndOfFrame;
        }

        //All extruisions gone
        if(IsReadyToDestroy())
        {
            mDestroy.DestroyObject();
        }
    }

    //When the snail dies and we no longer have trail
    public void EndTrail(bool seamless)
    {
        // Detaching stops further extrusions and lets IsReadyToDestroy pass.
        AttachedTo = null;
        if(isActiveAndEnabled)
        {
            if(seamless)
            {
                ScaleExtrusion(ExtrusionCount - 1, 1);
            }
            // Zeroing the last row's lifetime lets its coroutine exit on its next resume without
            // rescaling and then run the destroy check.
            LastExtrusion.LifeTime = 0;
        }
    }

    private bool IsReadyToDestroy()
    {
        if(AttachedTo != null)
        {
            return false;
        }

        for(int i = 0; i < ExtrusionCount; ++i)
        {
            if(mExtrusions[i].LifeTime > 0)
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Per-row state: Pos is the sunk centre, Scale is the current 0–1 shape factor and LifeTime is
    /// the seconds left in its scale animation.
    /// </summary>
    public class ExtrusionData
    {
        public Vector3 Pos;
        public Vector3 SurfacePoint;
        public Vector3 SurfaceNormal;
        public float WidthScale;
        public float Scale;
        public float LifeTime;
        public Coroutine Coroutine;
    }
}
