/*
 * Plays a sound in any frame after a particle's remaining lifetime has risen since the last frame,
 * which LateUpdate treats as a new particle. Awake sizes the buffers for at most 500 particles.
 * The lifetime of each slot is kept between frames for the comparison.
 */
using UnityEngine;

public class ExplosionSound : MonoBehaviour
{
	private ParticleSystem m_particleSystem;
	private ParticleSystem.Particle[] m_particles;
	private float[] m_times;
	private bool playSound;
	private int maxParticles = 500;

	// Use this for initialization
	void Start ()
	{
		m_particleSystem = gameObject.GetComponent<ParticleSystem>();
	}

	void Awake() {
		m_particleSystem = GetComponent<ParticleSystem>();

		m_times = new float[maxParticles];
		m_particles = new ParticleSystem.Particle[maxParticles];
	}

	void LateUpdate()
	{
		m_particleSystem.GetParticles(m_particles);

		for(int i = 0; i < m_particles.Length && i < maxParticles; i++)
		{
			if(m_times[i] < m_particles[i].remainingLifetime && m_particles[i].remainingLifetime > 0)
			{
				playSound = true;
			}
			m_times[i] = m_particles[i].remainingLifetime;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (playSound)
		{
			// Range(0, 100) returns 0 to 99, so the shuffle sound plays for 51 to 99, just under
			// half the time.
			if (Random.Range(0, 100) > 50)
			{
				SoundEffectsComponent.PlayEffect(SoundEffect.Shuffle);
			}
			else
			{
				SoundEffectsComponent.PlayEffect(SoundEffect.MoveCard);
			}
			playSound = false;
		}
	}
}
