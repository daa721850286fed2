/*
 * Deprecated component that holds only a UV scroll rate and has no behaviour.
 */
using UnityEngine;

[System.Obsolete("ScrollingUV is deprecated, please use a shader with scrolling UV")]
public class ScrollingUVs : MonoBehaviour {
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
}
