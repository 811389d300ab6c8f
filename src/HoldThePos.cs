/*
 * Counts time down while a CharParameters_Kostil collider stays in the trigger, showing whole
 * seconds on a TextMesh. Leaving resets the countdown, and going below zero completes the quest.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour 
{
	public float time;
	TextMesh tm;
	float maxTime;

	bool stay;

	void Start()
	{
		maxTime = time;
		tm = transform.parent.GetComponentInChildren<TextMesh>();
		if (tm) 
		{
			tm.text = string.Empty;
		}
	}

	void Update()
	{
		if(stay)
		{
			time -= Time.deltaTime;
			if(time < 0.0f)
			{
				GetComponentInParent<BaseQuest>().Completed(true);
			}

			if (tm) 
			{
				tm.text = string.Empty + (int)time;
				tm.transform.LookAt(Camera.main.transform);
				// LookAt aims the text's forward axis at the camera, so the 180° turn keeps the
				// text from reading mirrored.
				tm.transform.Rotate(Vector3.up, 180.0f);
			}
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.GetComponent<CharParameters_Kostil>())
		{
			stay = true;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(c.GetComponent<CharParameters_Kostil>())
		{
			time = maxTime;
			stay = false;
			if (tm) 
			{
				tm.text = string.Empty;
			}
		}
	}
}
