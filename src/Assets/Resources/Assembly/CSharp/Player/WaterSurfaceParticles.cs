/*
 * Pins every particle of the listed particle systems to 0.1 above player 0's water surface each
 * frame, leaving x and z unchanged. If no systems are assigned, Start uses the ParticleSystems
 * found in this object's children instead. Nothing happens when no player was found at Start.
 */
using UnityEngine;

public class WaterSurfaceParticles : MonoBehaviour
{
	public ParticleSystem[] WaterParticleSystems;
	private PlayerLogic mPlayerLogic;

	void Start() 
	{
		if (PlayerManager.instance != null)
		{ 
			mPlayerLogic = PlayerManager.instance.GetPlayer(0);
		}
		
		// The child search runs only when the inspector list is empty; any assigned entries are
		// used as they are.
		if (WaterParticleSystems.Length == 0)
		{
			WaterParticleSystems = GetComponentsInChildren<ParticleSystem>();
		}
	}

	void Update()
	{
		if (mPlayerLogic != null)
		{
			float waterHeight = mPlayerLogic.MyWaterStateMonitor.GetWaterSurfaceY();
			for (int waterIndex = 0; waterIndex < WaterParticleSystems.Length; ++waterIndex)
			{
				ParticleSystem water = WaterParticleSystems[waterIndex];
				if (water)
				{
					ParticleSystem.Particle[] particles = new ParticleSystem.Particle[water.particleCount];
					if (water.particleCount > 0)
					{
						int count = water.GetParticles(particles);
						for (int particleIndex = 0; particleIndex < count; ++particleIndex)
						{
							// place them on the waterline
							if (particles[particleIndex].position.y != waterHeight + 0.1f)
							{
								Vector3 particlePos = particles[particleIndex].position;
								// The fixed 0.1 offset lifts the particles just above the surface
								// height.
								particlePos.y = waterHeight + 0.1f;
								particles[particleIndex].position = particlePos;
							}
						}

						// The same system as water, so the moved particles are written back to it.
						WaterParticleSystems[waterIndex].SetParticles(particles, count);
					}
				}
			}
		}
	}
}
