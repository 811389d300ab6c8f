using UnityEngine;

/// <summary>
/// Bottle that breaks on its first contact of any kind, leaving a fire where it broke.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour
{
    public GameObject firePrefab;


    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, Quaternion.identity);
        // The object is destroyed straight after, so the sound plays from a temporary source at this spot.
        AudioSource.PlayClipAtPoint(audioSource.clip, transform.position, audioSource.volume);
        Destroy(gameObject);
    }
}
