/*
 * Maps each particle kind to a pool of pre-placed particle systems and moves the first idle system
 * in that pool to the given position to play it. When every system in the pool is playing, nothing
 * plays.
 */
using UnityEngine;

public class ParticleHandler : MonoBehaviour 
{

	public static ParticleHandler Instance;
	public ParticleSystem[] PS_Stars;
	public ParticleSystem[] PS_ItemOnGrill;
	public ParticleSystem[] PS_ItemInTrash;
	public ParticleSystem[] PS_ItemGrabbed;
	
	void  Awake (){
		Instance = this;
	}
	//Setup the particles to spawn
	public enum PS {
		Stars,
		ItemOnGrill,
		ItemInTrash,
		ItemGrabbed
	}
	public void SpawnParticles ( PS ps, Vector3 POS  )
	{
		if (ps == PS.Stars) {
			SpawnParticles( PS_Stars, POS );
		}
		if (ps == PS.ItemOnGrill) {
			SpawnParticles( PS_ItemOnGrill, POS );
		}
		if (ps == PS.ItemInTrash) {
			SpawnParticles( PS_ItemInTrash, POS );
		}
		if (ps == PS.ItemGrabbed) {
			SpawnParticles( PS_ItemGrabbed, POS );
		}

	}
	/// <summary>
	/// Pool order sets priority, since the first system that is not playing is reused.
	/// </summary>
	public void SpawnParticles ( ParticleSystem[] ps, Vector3 POS  )
	{
		foreach (ParticleSystem CurrentPS in ps) {
			if (CurrentPS.isPlaying == false) {
				CurrentPS.transform.position = POS;
				CurrentPS.Play();
				break;
			}
		}
	}
}
