/*
 * Saves and restores its GameObject's active flag, pool flag and, optionally, its local transform.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SerialisedObjectState : SerialisedDataComponentBase<SerialisedObjectStateData>
{
	public bool IncludeTransform = true;

	public override void Init()
	{
		base.Init();

		Data.Init(ID, gameObject, IncludeTransform);
	}
}
