/*
 * Keeps the base no-op OnFixedUpdate, so the character does nothing.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate{
	public class NothingBehaviour : AIBehaviour {
    
		public NothingBehaviour(AICharacter character) : base(character){
			
		}
		
	}
}
