/*
 * UI graphic that draws a skinned mesh by skinning it on the CPU whenever the graphic rebuilds its
 * mesh. Four corner bones are pinned to the rect's corners, and optional tail bones bend towards a
 * target. Start calls Init, which copies the mesh's bind poses, weights, vertices and triangles
 * and builds one UIVertex per triangle index. OnPopulateMesh then places the tail with UpdateTail,
 * builds each bone matrix, blends every vertex over up to four bones and emits the result as a
 * triangle stream.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Skinned Mesh", 11)]
public class UISkinnedMesh : MaskableGraphic, ILayoutElement
{
	public Mesh m_mesh;
	public Avatar m_avatar;
	/// <summary>
	/// Scale applied to mesh units when placing them on the rect; with a value of 100, a mesh
	/// offset of 0.5 becomes 50 UI units.
	/// </summary>
	public float m_detailScale = 100f;
	public float m_tail_padding_x = 100f;
	public float m_tail_offset_x = 300f;
	public float m_tail_center_x = 100f;
            
	public Sprite m_sprite;
    /// <summary>
    /// Texture for the Image.
    /// </summary>
	public override Texture mainTexture
	{
		get
		{
			// The texture falls back from the sprite to the material's texture, then to the white
			// texture.
			if (m_sprite == null)
			{
				if (material != null && material.mainTexture != null)
					return material.mainTexture;
				return s_WhiteTexture;
			}
			return m_sprite.texture;
		}
	}


	public int m_boneTL, m_boneTR, m_boneBL, m_boneBR;
	public int[] m_boneTail;
	public int m_boneTLIdx, m_boneTRIdx, m_boneBLIdx, m_boneBRIdx;
	public int[] m_boneTailIdx;
	public bool m_enableTail;
	public Vector3 m_tailTarget;

	Matrix4x4[] m_bones, m_bindPoses;
	BoneWeight[] m_boneWeight;
	Vector3[] m_vertices, m_outVertices;
	int[] m_triangles;
	Vector3[] m_Tail = new Vector3[4];        
    List<UIVertex>	m_uivertex = new List<UIVertex>( );

	public virtual float minWidth { get { return 0; } }


	public virtual float preferredWidth { get { return 0; } }


	public virtual float flexibleWidth { get { return -1; } }


	public virtual float minHeight { get { return 0; } }


	public virtual float preferredHeight { get { return 0; } }


	public virtual float flexibleHeight { get { return -1; } }


	public virtual int layoutPriority { get { return 0; } }

	void Init()
	{
		m_bindPoses = m_mesh.bindposes;
		m_boneWeight = m_mesh.boneWeights;
		m_vertices = m_mesh.vertices;
		m_triangles = m_mesh.triangles;

		if (m_outVertices == null || m_outVertices.Length != m_vertices.Length)
			m_outVertices = new Vector3[m_vertices.Length];

		// The list holds one entry per triangle index, so vertices shared by several triangles are
		// duplicated. It is rebuilt only when that count changes, and the UVs stay fixed between
		// rebuilds.
		if (m_uivertex.Count != m_triangles.Length)
		{
			m_uivertex.Clear();

			Vector2[] uv = m_mesh.uv;
			UIVertex temp = new UIVertex();

			temp.color = Color.white;
			for (int i = 0; i < m_triangles.Length; ++i)
			{
				int all = m_triangles[i];
				temp.uv0 = uv[all];
				m_uivertex.Add(temp);
			}
		}

		// Bones start as identity, so any bone not driven in OnPopulateMesh leaves its vertices
		// where the mesh has them.
		if (m_bones == null || m_bones.Length != m_bindPoses.Length)
		{
			m_bones = new Matrix4x4[m_bindPoses.Length];
			for (int i = 0; i < m_bones.Length; ++i)
			{
				m_bones[i] = Matrix4x4.identity;
			}
		}
	}
    
    protected override void Start()
    {
		base.Start();

		if (m_mesh != null)
			Init();
    }
    
	/// <summary>
	/// Update the tail points towards the tail target.
	/// </summary>
	public void UpdateTail()
	{
		if (m_enableTail)
		{
			float width = rectTransform.rect.width;
			float height = rectTransform.rect.height;
			Vector2 pivot = rectTransform.pivot;

			// This is the horizontal range for the tail base: the rect width less padding, split
			// by the pivot. For example, a width of 500, padding of 100 and pivot of 0.5 give -200
			// to 200.
			float min_w = -(width - m_tail_padding_x) * pivot.x;
			float max_w = (width - m_tail_padding_x) * (1 - pivot.x);

			Vector3 target = m_tailTarget;
			// The base is pushed to the side opposite the target. With an offset of 300 and a
			// center of 100, a target at 400 puts the base at 100 and a target at -400 puts it at
			// -100. Inside the centre band a sine blends between the two, giving 0 at 0 and -200
			// at 100, which matches the outer branch at the boundary.
			if (target.x < -m_tail_center_x)
				target.x = target.x + m_tail_offset_x;
			else if (target.x > m_tail_center_x)
				target.x = target.x - m_tail_offset_x;
			else
			{
				target.x = target.x - Mathf.Sin(target.x * Mathf.PI / (m_tail_center_x * 2.0f)) * m_tail_offset_x;
			}
			target.x = Mathf.Clamp(target.x, min_w, max_w);
			// The base sits on the rect's bottom edge in pivot-relative space, and the handle sits
			// halfway up towards the target.
			target.y = -pivot.y * height;
			target.z = 0;

			Vector3 middle = m_tailTarget;
			middle.z = 0;
			Vector3 handle = target;
			handle.y = (middle.y + target.y) * 0.5f;

			for (int i = 0; i < m_Tail.Length; ++i)
			{
				// Dividing i by 3 samples the curve at t = 0, 1/3, 2/3 and 1 for the four tail
				// points.
				float fracComplete = i / 3.0f;
				m_Tail[i] = Bezier.GetPoint(target, handle, middle, fracComplete);
			}
		}
		else
		{
			// With the tail off, every tail point is the rect's local origin.
			for (int i = 0; i < m_Tail.Length; ++i)
			{
				m_Tail[i] = Vector3.zero;
			}
		}
	}

    /// <summary>
    /// Relies on the arrays that Init prepared in Start.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (m_mesh == null)
        {
            base.OnPopulateMesh(toFill);
            return;
        }


		UpdateTail();
        var r = GetPixelAdjustedRect();
        var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
        
        // Matrix4x4 takes columns, so these three scale by m_detailScale and swap the mesh's y and
        // z. A mesh point (x, y, z) lands at (x, z, y) times the scale, plus the corner position.
        Vector4 s1 = new Vector4(m_detailScale, 0, 0, 0);
        Vector4 s2 = new Vector4(0, 0, m_detailScale, 0);
        Vector4 s3 = new Vector4(0, m_detailScale, 0, 0);
        
        Vector4 p1 = new Vector4(v.x, v.y, 0, 1);
        Vector4 p2 = new Vector4(v.z, v.y, 0, 1);
        Vector4 p3 = new Vector4(v.x, v.w, 0, 1);
        Vector4 p4 = new Vector4(v.z, v.w, 0, 1);
        
        // Each corner matrix pairs the shared scale with one rect corner: p3 is top-left, p4
        // top-right, p1 bottom-left and p2 bottom-right.
        Matrix4x4 m4 = new Matrix4x4( s1, s2, s3, p3 );
        Matrix4x4 m5 = new Matrix4x4( s1, s2, s3, p4 );
        Matrix4x4 m6 = new Matrix4x4( s1, s2, s3, p1 );
        Matrix4x4 m7 = new Matrix4x4( s1, s2, s3, p2 );

		// m_boneTail sets the tail bone count and m_Tail is read by the same index, so m_boneTail
		// must have at most four entries and m_boneTailIdx at least as many.
		Matrix4x4[] m8 = new Matrix4x4[m_boneTail.Length];
		for (int i = 0; i < m8.Length; ++i)
		{
			Vector4 pf = new Vector4(m_Tail[i].x, m_Tail[i].y, m_Tail[i].z, 1);
			m8[i] = new Matrix4x4( s1, s2, s3, pf );
		}
                    
        // Each bone is its corner placement times its bind pose, so a vertex is first taken into
        // bone space and then out to its rect corner.
        m_bones[m_boneTLIdx] = ((m4 * m_bindPoses[m_boneTLIdx]));
        m_bones[m_boneTRIdx] = ((m5 * m_bindPoses[m_boneTRIdx]));
        m_bones[m_boneBLIdx] = ((m6 * m_bindPoses[m_boneBLIdx]));
        m_bones[m_boneBRIdx] = ((m7 * m_bindPoses[m_boneBRIdx]));

		for (int i = 0; i < m8.Length; ++i)
		{
			m_bones[m_boneTailIdx[i]] = (m8[i] * m_bindPoses[m_boneTailIdx[i]]);
		}
        
        Vector3	pos, all;
        for (int i = 0; i < m_vertices.Length; ++i)
        {
            var weight = m_boneWeight[i];
            pos = m_vertices[i];
            // Weight 0 always counts, and the others are added only when positive, so a vertex
            // bound to one bone costs a single transform.
            all = (weight.weight0 * m_bones[weight.boneIndex0].MultiplyPoint3x4(pos));
            if (weight.weight1 > 0f)
            {
                all = (all + weight.weight1 * m_bones[weight.boneIndex1].MultiplyPoint3x4(pos));
            }
            if (weight.weight2 > 0f)
            {
                all = (all + weight.weight2 * m_bones[weight.boneIndex2].MultiplyPoint3x4(pos));
            }
            if (weight.weight3 > 0f)
            {
                all = (all + weight.weight3 * m_bones[weight.boneIndex3].MultiplyPoint3x4(pos));
            }
            m_outVertices[i] = ((all));
        }
        
        // Each triangle index gets the skinned position of the vertex it refers to, keeping the
        // UVs set in Init.
        for (int i = 0; i < m_triangles.Length; ++i)
        {
            int index = m_triangles[i];
            var u = m_uivertex[i];
            u.position = m_outVertices[index];
            
            m_uivertex[i] = u;
        }
        
		toFill.Clear( );
        toFill.AddUIVertexTriangleStream(m_uivertex);

    }
    
    
	public virtual void CalculateLayoutInputHorizontal()
	{
	}


	public virtual void CalculateLayoutInputVertical()
	{
	}
}
