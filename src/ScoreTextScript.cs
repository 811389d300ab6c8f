/*
 * Moves a TextMesh up one unit per second and fades it out before destroying it.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour
{
	private float startTime;
	public float fadeTime = 1f;

	void Start()
	{
		startTime = Time.time;
	}

	void Update()
	{
		this.transform.Translate( 0, Time.deltaTime * 1f, 0 );

		// Opacity falls linearly: with fadeTime 1, the text is half transparent after 0.5 seconds.
		// At zero or below, the object is destroyed.
		float opacity = 1f - ( Time.time - startTime ) / fadeTime;
		GetComponent<TextMesh>().color = new Color( 1, 1, 1, opacity );
		if( opacity <= 0 )
		{
			Destroy( this.gameObject );
		}
	}
}
