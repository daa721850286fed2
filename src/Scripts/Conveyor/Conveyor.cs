/*
 * Connects one conveyor piece's trigger volume to the ConveyorGroup that moves bodies along it,
 * and swaps shared materials on its belt and rollers. Entry and exit events are filtered down to
 * solid, non-trigger colliders whose attached rigidbody has a RigidbodyMover and no
 * IgnoreConveyor, then forwarded to the group. The group must have called SetConveyorGroup before
 * any trigger event arrives, because both handlers call it without a null check.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Conveyor : MonoBehaviour
{
	public MeshRenderer[] RollerMeshRenderers;

	public MeshRenderer LCDMeshRenderer;

	public MeshRenderer BeltMeshRenderer;

	private ConveyorGroup mConveyorGroup;

	private void OnTriggerEnter(Collider collider)
	{
		// Trigger colliders, colliders with no rigidbody, and bodies marked IgnoreConveyor are all
		// skipped.
		if (collider.isTrigger || !collider.attachedRigidbody || collider.attachedRigidbody.GetComponent<IgnoreConveyor>())
		{
			return;
		}
		RigidbodyMover component = collider.attachedRigidbody.GetComponent<RigidbodyMover>();
		if (component == null)
		{
			return;
		}
		// The collider is passed on, so the group can later stop moving this body once that
		// collider is disabled.
		mConveyorGroup.OnConveyorUserAddedToPart(this, component, collider);
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.isTrigger || !collider.attachedRigidbody || collider.attachedRigidbody.GetComponent<IgnoreConveyor>())
		{
			return;
		}
		RigidbodyMover component = collider.attachedRigidbody.GetComponent<RigidbodyMover>();
		if (component == null)
		{
			return;
		}
		mConveyorGroup.OnConveyorUserRemovedFromPart(this, component);
	}

	public void SetConveyorGroup(ConveyorGroup conveyorGroup)
	{
		mConveyorGroup = conveyorGroup;
	}

	public void SetSharedBeltMaterial(Material material)
	{
		// Only the first slot whose material name matches is replaced. The edited array is then
		// assigned back so the renderer uses it. If no name matches, nothing changes.
		Material[] sharedMaterials = BeltMeshRenderer.sharedMaterials;
		for (int i = 0; i < sharedMaterials.Length; i++)
		{
			if (sharedMaterials[i].name == material.name)
			{
				sharedMaterials[i] = material;
				BeltMeshRenderer.sharedMaterials = sharedMaterials;
				break;
			}
		}
	}

	public void SetSharedRollerMaterial(Material material)
	{
		for (int i = 0; i < RollerMeshRenderers.Length; i++)
		{
			MeshRenderer meshRenderer = RollerMeshRenderers[i];
			Material[] sharedMaterials = meshRenderer.sharedMaterials;
			for (int j = 0; j < sharedMaterials.Length; j++)
			{
				if (sharedMaterials[j].name == material.name)
				{
					sharedMaterials[j] = material;
					meshRenderer.sharedMaterials = sharedMaterials;
					break;
				}
			}
		}
	}
}
