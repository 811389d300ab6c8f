/*
 * Adds score to mainScript when this body part hits an object from another hierarchy faster than 4
 * units per second. The score is 100 times the rounded impact speed. For example, 6.4 rounds to 6
 * and gives 600. A copy of the score text template is placed 1 unit above the part. mainScript
 * must be assigned.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour
{
	public StairDismount mainScript;

	void Start()
	{
	}

	void OnCollisionEnter( Collision collision )
	{
        // Collisions between parts of the same ragdoll share a root, so they score nothing.
        if( transform.root != collision.transform.root )
		{
            if (collision.relativeVelocity.magnitude > 4f)
            {
                int scorePlus = 100 * Mathf.RoundToInt(collision.relativeVelocity.magnitude);
                print(gameObject.name + " collided with " + collision.gameObject.name + ", giving score " + scorePlus);
                mainScript.score += scorePlus;

                GameObject temp = Instantiate(mainScript.scoreTextTemplate);
                temp.GetComponent<TextMesh>().text = scorePlus.ToString();
                temp.transform.position = this.transform.position;
                temp.transform.Translate(0, 1f, 0);
            }
		}
	}

	void Update()
	{
	}
}
