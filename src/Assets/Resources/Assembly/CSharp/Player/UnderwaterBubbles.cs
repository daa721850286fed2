/*
 * Removes underwater bubble particles as they reach player 0's water surface. Each frame it copies
 * out the live particles and zeroes the lifetime of any that would rise above the surface within
 * one fixed time step. It then writes them back.
 */
using UnityEngine;

public class UnderwaterBubbles : MonoBehaviour
{
	public ParticleSystem UnderwaterBubblesEffect;
	private PlayerLogic mPlayerLogic;

	void Start()
	{
		// If no player manager exists at Start, mPlayerLogic stays null and Update does nothing
		// for this object's lifetime.
		if (PlayerManager.instance != null)
		{
			mPlayerLogic = PlayerManager.instance.GetPlayer(0);
		}
	}

	void Update()
	{
		if (UnderwaterBubblesEffect && mPlayerLogic != null)
		{
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[UnderwaterBubblesEffect.particleCount];
			int count = UnderwaterBubblesEffect.GetParticles(particles);
			if (count > 0)
			{
				for (int i = 0; i < count; ++i)
				{
					// check when the particles will hit the waterline. kill them there.
					if (particles[i].position.y + (particles[i].velocity.y * Time.fixedDeltaTime) > mPlayerLogic.MyWaterStateMonitor.GetWaterSurfaceY())
					{
						particles[i].remainingLifetime = 0.0f;
					}
				}
			}

			UnderwaterBubblesEffect.SetParticles(particles, count);
		}
	}
}
