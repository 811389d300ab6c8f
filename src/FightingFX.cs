/*
 * Plays the hit sound and particle effect for fights through a scene-wide instance, found lazily
 * if Awake has not run yet.
 */
using UnityEngine;

public class FightingFX : MonoBehaviour 
{
	[SerializeField]
	private AudioClip[] hitSounds;
	[SerializeField]
	private ParticleSystem hitParticles;
    
    private static FightingFX _instance;
    public static FightingFX Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FightingFX>();
            }
            return _instance;
        }
    }

	void Awake () 
	{
        _instance = this;
    }
	
	
	void Start () {
		
	}
	

	public void CreateHitFX(Vector3 position)
    {
        AudioSource audioSource = (new GameObject("HitAudio")).AddComponent<AudioSource>();
        // Picks a random clip and a pitch from 0.7 to 1.3, using the shared volume, on a temporary
        // object removed after 3 seconds.
        audioSource.clip = hitSounds[Random.Range(0, hitSounds.Length)];
        audioSource.spatialBlend = 0.5f;
        audioSource.minDistance = 10f;
        audioSource.maxDistance = 30f;
        audioSource.pitch = Random.Range(0.7f, 1.3f);
        audioSource.volume = MSound.volume;
        audioSource.Play();
        Destroy(audioSource.gameObject, 3f);

        ParticleSystem particleEffect = Instantiate(hitParticles, position, Quaternion.identity);
        // The particle object lives only as long as its main duration.
        Destroy(particleEffect.gameObject, particleEffect.main.duration);
    }

}
