/*
 * Applies a material modification specification to all materials through the
 * MaterialPropertyModifier singleton, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Apply Material Mod")]
[Category("Game/Graphics")]
public class ApplyMaterialMod : ActionTask
{
	public BBParameter<MaterialModSpecification> Specification;

	protected override string info
	{
		get{ return string.Format("Apply material mod {0}", Specification); }
	}

	protected override void OnExecute()
	{
		base.OnExecute ();
		// An unassigned specification, or no existing modifier instance, turns this into a no-op
		// that still ends the action.
		if(!Specification.value)
		{
			EndAction();
			return;
		}

		if(MaterialPropertyModifier.exists)
		{
			MaterialPropertyModifier.instance.ApplyModificationsToAllMaterials(Specification.value);
		}
		EndAction();
	}
}
