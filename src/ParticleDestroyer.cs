/*
 * Plays the first ParticleSystem found among the children, then destroys that system's GameObject
 * 0.8 seconds after its duration ends.
 */
using UnityEngine;

public class ParticleDestroyer : MonoBehaviour 
{
	private ParticleSystem particles;

    void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
    }
	
	public void PlayParticleAndDestroyIt()
	{
		particles.Play();
		
		Invoke("DestroyParticles", particles.duration + 0.8f);
	}
	
	void DestroyParticles()
	{
		Destroy(particles.gameObject);
	}

	void Update () 
	{
	}
}
