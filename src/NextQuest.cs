/*
 * Button handler that completes the active BaseQuest as successful and then restores three player
 * abilities. At Start, a coroutine waits for an object tagged "Player" and saves canFly,
 * canClimbing and CanPickUpObjects from its GTAThirdPersonCharacter. After a successful click,
 * another coroutine writes those saved values back onto whatever Player object exists by then,
 * polling in the same way until one appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class NextQuest : MonoBehaviour {

	bool _canFly;
	bool _canClimbing;
	bool _canPickUpObjects;

	/// <summary>
	/// Becomes true only after the snapshot is taken; a click before that completes the quest but
	/// restores nothing.
	/// </summary>
	bool _stateData = false;

	const string tagPlayer = "Player";

	// Use this for initialization
	public void Start () {
		GetComponent<Button>().onClick.AddListener(OnClick);     
		StartCoroutine (StoryPlayerData ());
	}
	
	public void OnClick () {
		BaseQuest ql = FindObjectOfType<BaseQuest>();
		if( ql ){
			ql.Completed (true);
			StartCoroutine (ReloadlayerData ());
		}
	}

	IEnumerator StoryPlayerData(){
		GameObject goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
		while( goPlayer == null){
			// A realtime wait keeps polling even while Time.timeScale is 0.
			yield return new WaitForSecondsRealtime (0.1f);
			goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
		}

		GTAThirdPersonCharacter thirdPersonCharacter = goPlayer.GetComponent<GTAThirdPersonCharacter> (); 

		_canFly = thirdPersonCharacter.canFly;
		_canClimbing = thirdPersonCharacter.canClimbing;
		_canPickUpObjects = thirdPersonCharacter.CanPickUpObjects;
		_stateData = true;
	}

	IEnumerator ReloadlayerData(){
		if (_stateData) {
			GameObject goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
			while( goPlayer == null){
				yield return new WaitForSecondsRealtime (0.1f);
				goPlayer = GameObject.FindGameObjectWithTag(tagPlayer);
			}
			if( goPlayer ){
				GTAThirdPersonCharacter thirdPersonCharacter = goPlayer.GetComponent<GTAThirdPersonCharacter> (); 
				thirdPersonCharacter.canFly = _canFly;
				thirdPersonCharacter.canClimbing = _canClimbing;
				thirdPersonCharacter.CanPickUpObjects = _canPickUpObjects;
				_stateData = true;
			}
		}
	}
}
