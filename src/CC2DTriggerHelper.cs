/*
 * Forwards 2D trigger enter, stay and exit events to a CharacterController2D, but only when the
 * other collider is itself a trigger. setParentCharacterController must be called before any event
 * arrives, because the field is used without a null check.
 */
using UnityEngine;


public class CC2DTriggerHelper : MonoBehaviour
{
	private CharacterController2D _parentCharacterController;


	public void setParentCharacterController( CharacterController2D parentCharacterController )
	{
		_parentCharacterController = parentCharacterController;
	}


	void OnTriggerEnter2D( Collider2D col )
	{
		// we want to ignore any trigger events with this guy since we cannot react to them properly
		if( col.isTrigger )
			_parentCharacterController.OnTriggerEnter2D( col );
	}


	void OnTriggerStay2D( Collider2D col )
	{
		// we want to ignore any trigger events with this guy since we cannot react to them properly
		if( col.isTrigger )
			_parentCharacterController.OnTriggerStay2D( col );
	}


	void OnTriggerExit2D( Collider2D col )
	{
		// we want to ignore any trigger events with this guy since we cannot react to them properly
		if( col.isTrigger )
			_parentCharacterController.OnTriggerExit2D( col );
	}
}
