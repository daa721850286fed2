using System.Collections.Generic;
using UnityEngine;

public class CameraEffectGroup : MonoBehaviour
{
    public List<CameraEffectApplyMaterial> Effects = new List<CameraEffectApplyMaterial>();
}
