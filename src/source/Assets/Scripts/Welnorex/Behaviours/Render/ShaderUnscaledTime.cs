/*
 * Publishes unscaled time as a global shader vector each frame.
 */
using UnityEngine;

public class ShaderUnscaledTime : MonoBehaviour
{
	int unscaledTime = -1;

	void Awake()
	{
		unscaledTime = Shader.PropertyToID("_UnscaledTime");
	}

	void Update()
	{
		float t = Time.unscaledTime;
		// A time of 10 gives (0.5, 10, 20, 30).
		Shader.SetGlobalVector(unscaledTime, new Vector4(t / 20.0f, t, t * 2, t * 3));
	}
}
