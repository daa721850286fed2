/*
 * Turns groups of scene renderers on and off from a packed visibility bitmask, one bit per group.
 * Awake gathers every MeshGroup's LODGroups and its renderers that sit under no LODGroup into two
 * flat arrays, and records where each group's slice starts. UpdateMeshVisibility compares each
 * incoming word with the last one applied and calls EnableMesh only for groups whose bit changed.
 * oldVisibility holds that last applied state between calls, so Awake must run before any update.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisibilitySetup : MonoBehaviour
{
	public VisibilityData visibilityData;

	/// <summary>
	/// Last applied bitmask, one bit per group; bit j of word i stands for group i*32+j, so group
	/// 37 is word 1, bit 5.
	/// </summary>
	uint[] oldVisibility;

	MeshRenderer[] meshRenderers;
	LODGroup[] lodGroups;

	/// <summary>
	/// Start index of each group's slice in lodGroups and meshRenderers, one entry per MeshGroup;
	/// stored as ushort, so they hold totals up to 65535.
	/// </summary>
	ushort[] lodGroupOffset;
	ushort[] meshRendererOffset;

	public float voxelSize = 1f;
	public float cellSize = 10f;
	public int randomProbeCount = 1000;
	public int navmeshProbeCount = 1000;
	public float visibilityProbeRadius = 5f;

	public void Awake()
	{
		if(visibilityData != null)
		{
			// Rounds up to whole 32-bit words, e.g. 33 meshes need (33+31)>>5 = 2 words.
			oldVisibility = new uint[(visibilityData.meshCount + 31) >> 5];

			var  lodList = new List<LODGroup>();
			var meshList = new List<MeshRenderer>();

			var  lodOffset = new List<ushort>();
			var meshOffset = new List<ushort>();

			var meshGroups = GameObject.FindObjectsOfType<MeshGroup>();
			for(int j=0; j<meshGroups.Length; ++j)
			{
				// Offsets are taken before this group's items are added, so each marks where its
				// group begins.
				lodOffset.Add((ushort)(lodList.Count));
				meshOffset.Add((ushort)(meshList.Count));

				var root = meshGroups[j].gameObject;
				var lods = root.GetComponentsInChildren<LODGroup>();
				lodList.AddRange(lods);

				var meshGroup = root.GetComponentsInChildren<MeshRenderer>();
				for(int i=0; i<meshGroup.Length; ++i)
				{
					// Renderers with an LODGroup on themselves or a parent are left out, because
					// that LODGroup is toggled instead.
					var lod = meshGroup[i].GetComponentInParent<LODGroup>();
					if(lod == null)
						meshList.Add(meshGroup[i]);
				}
			}

			this.meshRenderers = meshList.ToArray();
			this.lodGroups = lodList.ToArray();

			this.lodGroupOffset = lodOffset.ToArray();
			this.meshRendererOffset = meshOffset.ToArray();

			// All bits start set, so the first update turns off exactly the groups whose bits
			// arrive as zero.
			for(int i=0; i<oldVisibility.Length; ++i)
				oldVisibility[i] = uint.MaxValue;
		}
	}

	/// <summary>
	/// A group's slice runs from its own offset up to the next group's offset, or to the array end
	/// for the last group; with offsets [0,3,5] and 7 renderers, index 1 covers 3..4 and index 2
	/// covers 5..6.
	/// </summary>
	public void EnableMesh(int index, bool enableRenderer)
	{
		var lastMeshIndex = meshRenderers.Length;
		var lastLodIndex = lodGroups.Length;
		if(index+1 < meshRendererOffset.Length)
		{
			lastMeshIndex = meshRendererOffset[index+1];
			lastLodIndex = lodGroupOffset[index+1];
		}
		var curMeshIndex = meshRendererOffset[index];
		var curLodIndex = lodGroupOffset[index];

		for(int i=curMeshIndex; i<lastMeshIndex; ++i)
			meshRenderers[i].enabled = enableRenderer;

		for(int i=curLodIndex; i<lastLodIndex; ++i)
			lodGroups[i].enabled = enableRenderer;
	}

	/// <summary>
	/// Whole words are handled first, then one partial word for the groups left over, and only
	/// changed bits cause a toggle.
	/// </summary>
	public void UpdateMeshVisibility(uint[] newVisbility)
	{ 
		// Number of full 32-group words; with 70 groups this is 2, leaving 6 groups for the tail.
		int count = meshRendererOffset.Length >> 5;
		for(int i=0; i<count; ++i)
		{
			var v1 = newVisbility[i];
			var v0 = oldVisibility[i];

			if(v1 != v0)
			{
				var m = 1u;
				for(int j=0; j<32; ++j)
				{
					var m1 = v1 & m;
					var m0 = v0 & m;
					// Only a changed bit toggles a group, e.g. old 1011 and new 0011 differ in bit
					// 3, so only group 3 is disabled.
					if(m0 != m1)
						this.EnableMesh(i*32+j, m1 != 0);

					m = m << 1;
				}

				oldVisibility[i] = v1;
			}
		}

		// The tail reads only the leftover bits, count2 = groups - count*32, e.g. 70 - 64 = 6.
		if(newVisbility.Length > count)
		{
			var v1 = newVisbility[count];
			var v0 = oldVisibility[count];

			if(v1 != v0)
			{
				var m = 1u;

				var count2 = meshRendererOffset.Length - (count << 5);
				for(int j=0; j<count2; ++j)
				{
					var m1 = v1 & m;
					var m0 = v0 & m;
					if(m0 != m1)
						this.EnableMesh(count*32+j, m1 != 0);

					m = m << 1;
				}

				oldVisibility[count] = v1;
			}
		}
	}
}
