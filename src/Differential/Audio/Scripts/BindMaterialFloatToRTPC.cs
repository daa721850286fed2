/*
 * Each frame reads a float shader property from one of a renderer's materials and sends it as an
 * RTPC, to PlayOn when it is set or to this object otherwise. The property ID is resolved once in
 * Awake, and MaterialIndex must fall within the renderer's material array.
 */
using UnityEngine;

public class BindMaterialFloatToRTPC : MonoBehaviour
{
    public Renderer Renderer;
    public int MaterialIndex;
    public string MaterialProperty;
    public AK.Wwise.RTPC RTPC;

    [Header("Optional override, will use this object if null")]
    public GameObject PlayOn;

    private int mMaterialPropertyID;

    private void Awake()
    {
        mMaterialPropertyID = Shader.PropertyToID(MaterialProperty);
    }

    private void Update()
    {
        float value = Renderer.materials[MaterialIndex].GetFloat(mMaterialPropertyID);

        AudioEngine.SetRTPCValue(RTPC.ID, value, PlayOn ? PlayOn : this.gameObject);
    }
}
