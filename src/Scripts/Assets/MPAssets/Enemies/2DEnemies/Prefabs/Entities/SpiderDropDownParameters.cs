/*
 * Assigns its SpiderDropDownController.CustomParams when applied and, when Params.AttachTo is set,
 * makes this object follow that target at the offset it had in Awake.
 */
using UnityEngine;

public class SpiderDropDownParameters : CustomizableComponentParameters<SpiderDropDownController>
{
    public SpiderDropDownController.CustomParams Params;

    public override void Apply(SpiderDropDownController prefabInstance)
    {
        prefabInstance.Params = Params;
    }

	Enemy2DPrefabHolder mPrefabHolder;
	Vector3 mAttachOffset;

	void Awake()
	{
		if (Params.AttachTo)
		{
			mPrefabHolder = this.GetComponentWithAssert<Enemy2DPrefabHolder>();
			mAttachOffset = transform.position - Params.AttachTo.transform.position;
		}

		if (!Params.AttachTo)
		{
			enabled = false;
		}
	}

	void Update()
	{
		// Following stops once the prefab holder has an instantiated object.
		if (Params.AttachTo && !mPrefabHolder.InstantiatedObject)
		{
			transform.position = Params.AttachTo.transform.position + mAttachOffset;
		}
	}
}
