/*
 * Asset holding a model scale. In uniform mode Scale repeats mUniformScale on all axes, so 2 gives
 * (2, 2, 2); otherwise it returns the stored vector, which is zero by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModelTransformScale", menuName = "Briveria/ModelTransformScale")]
public class ModelTransformScale : ScriptableObject
{
    [SerializeField]
    private float mUniformScale;
    public bool UseUniformScale = true;
    [SerializeField]
    private Vector3 mNonUniformScale = Vector3.zero;
    public Vector3 Scale
    {
        get => UseUniformScale ? new Vector3(mUniformScale, mUniformScale, mUniformScale) : mNonUniformScale;
    }
}
