/*
 * Reports success or failure to the first BaseQuest found in the scene, if any.
 */
using UnityEngine;

    public class CompleteBaseQuest : MonoBehaviour {

	public void Complete(bool _success)
	{
		BaseQuest baseQuest = FindObjectOfType<BaseQuest> ();
		if (baseQuest != null)
		{
			baseQuest.Completed (_success);
		}
	}
}
