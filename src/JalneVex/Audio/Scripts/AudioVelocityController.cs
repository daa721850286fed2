/*
 * Posts a play event when a rigidbody starts moving and a stop event when it settles. Each frame
 * it also sends the speed, mapped to the range 0 to 1, as an RTPC. Nothing happens while no
 * rigidbody is assigned.
 */
using UnityEngine;

public class AudioVelocityController : MonoBehaviour
{
	[SerializeField]
	private Rigidbody m_rigidBody;

	[SerializeField]
	private string m_playEvent = string.Empty;

	[SerializeField]
	private string m_stopEvent = string.Empty;

	[SerializeField]
	private string m_volumeRtpc = string.Empty;

	[SerializeField]
	private float m_minimumSpeed;

	[SerializeField]
	private float m_maximumSpeed = 1.0f;

	private const float m_playSpeed = 0.1f;
	private const float m_stopSpeed = 0.05f;

	private bool m_isSoundPlaying;

	private void Update()
	{
		if(m_rigidBody == null)
		{
			return;
		}

		float velocity = m_rigidBody.velocity.magnitude;

		// Starting above 0.1 but stopping only below 0.05 keeps a speed that hovers near one
		// threshold from toggling the events every frame.
		if(m_isSoundPlaying)
		{
			if(velocity < m_stopSpeed)
			{
				AudioEngine.PostEvent(m_stopEvent, this.gameObject);
				m_isSoundPlaying = false;
			}
		}
		else
		{
			if(velocity > m_playSpeed)
			{
				AudioEngine.PostEvent(m_playEvent, this.gameObject);
				m_isSoundPlaying = true;
			}
		}

		// For example, with a minimum of 0, a maximum of 2 and a speed of 1, the value is 0.5.
		float rtpcValue = Mathf.InverseLerp(m_minimumSpeed, m_maximumSpeed, velocity);
		rtpcValue = Mathf.Clamp01(rtpcValue);
		AudioEngine.SetRTPCValue(m_volumeRtpc, rtpcValue, this.gameObject);
	}
}
