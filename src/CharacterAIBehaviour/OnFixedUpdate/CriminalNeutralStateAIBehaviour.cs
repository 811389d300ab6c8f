/*
 * Idle behaviour for a criminal AI, run each fixed step. Every 0.2 s it checks the distance to the
 * "Player"-tagged object and attacks it within 30 units, then marks itself on the map in red.
 * While it is not seated and has no chosen car, it walks through a WalkingOnSideWalkAIBehaviour.
 * Every 10 s, on a coin flip, it picks a car without a human driver within 30 units and runs to
 * it. Otherwise it attacks the nearest StandartNPC.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;
using UnityEngine.AI;

namespace CharacterAIBehaviour.OnFixedUpdate{
    public class CriminalNeutralStateAIBehaviour : AIBehaviour
    {
		/// <summary>
		/// Root transform of the chosen car; null when none is chosen.
		/// </summary>
		private Transform _carForSit;
		private CarSeatsSystem _carForSitSeatSystem;
        private AIBehaviour _aiForWalking;

        /// <summary>
        /// Time of the next car or target search; the constructor puts the first one 10 s after
        /// creation.
        /// </summary>
        private float _searchTime = 0;
        private float _searchIntervalTime = 10;

        private const float _radius = 30;

        /// <summary>
        /// Cached on the first lookup; that call only finds the player, so the distance check
        /// starts 0.2 s later.
        /// </summary>
        private GameObject _player;
        private float _searchPlayerTime = 0;
        private float _searchPlayerIntervalTime = 0.2f;

		public CriminalNeutralStateAIBehaviour(AICharacter character) : base(character){
            _searchTime = Time.time + _searchIntervalTime;
            // Creating the walker sets FollowPoint to zero, so its first tick picks a fresh
            // waypoint.
            _aiForWalking = new WalkingOnSideWalkAIBehaviour(_characterAI);
		}

        public override void OnFixedUpdate()
        {
            if (Time.time > _searchPlayerTime)
            {
                // Uses _searchPlayerIntervalTime (0.2 s), not _searchIntervalTime.
                _searchPlayerTime = Time.time + _searchPlayerIntervalTime;
                SearchPlayer();
            }

            // While seated, nothing else runs, but the player check above still does.
            if (_characterController.SitInCarController != null)
                return;

			if(_carForSit){

                // If a human took the driver seat, the car is dropped and walking resumes next
                // tick.
                if (_carForSitSeatSystem.HumanDriver)
                    _carForSit = null;
				else if(Vector3.Distance(_carForSit.position, _transform.position) > 8)
				{
					// Beyond 8 units it runs toward the car; closer, it sits in.
					_characterAI.FollowPoint = _carForSit.position;
					_characterAI.CurrentSpeed = _characterAI.runSpeed;
				}else
					_characterController.SitInCar(_carForSit, false);
				// Returning keeps the walker from overwriting FollowPoint while heading to the
				// car.
				return;
			}
			
			_aiForWalking.OnFixedUpdate();
            
            if(Time.time > _searchTime){
				_searchTime = Time.time + _searchIntervalTime;
				float rand = Random.value;

                if (rand > 0.5f){

                    _carForSit = SearchEmptyCar();
					
                    if (_carForSit){
						_carForSitSeatSystem = _carForSit.GetComponentInChildren<CarSeatsSystem>();
                        // When a car was chosen, the target search is skipped for this interval.
                        return;
					}
                }

                // This runs on the other half of the coin flip, and also when no car was found.
                SearchTargetForAttack();
			}
		}

        private void SearchPlayer()
        {
            if (_player == null)
            {
                _player = GameObject.FindWithTag("Player");
                return;
            }

            float distance = Vector3.Distance(_transform.position, _player.transform.position);
            if (distance < _radius)
            {
                _characterAI.Attack(_player.transform);
                // The map marker is added only once, even if the attack repeats.
                if (_transform.GetComponent<IndicateObjOnMap>() == null)
                {
                    IndicateObjOnMap indicateObj = _transform.gameObject.AddComponent<IndicateObjOnMap>();
                    indicateObj.Color = Color.red;
                    indicateObj.Scale = Vector3.one * 0.3f;
                }
            }
        }

		/// <summary>
		/// Picks the nearest StandartNPC within 30 units. An NPC seated in a car is skipped unless
		/// this character has a ranged weapon with bullets. On equal distances, the first one found
		/// stays.
		/// </summary>
		private void SearchTargetForAttack()
        {
			Transform target = null;
            bool hasRangedWeapon = HasRangedWeapon();

			foreach(GTAThirdPersonCharacter character in GameObject.FindObjectsOfType<GTAThirdPersonCharacter>()){
				float distance = Vector3.Distance(_transform.position, character.transform.position);

				if(distance > _radius){
					continue;
				}else{
					if(character.characterFraction != CharacterFraction.StandartNPC)
						continue;
						
					if(character.SitInCarController != null && !hasRangedWeapon)
						continue;
						
					if(target == null)
						target = character.transform;
					else if(distance < Vector3.Distance(_transform.position, target.position))
						target = character.transform;
				}
			}

            if (target)
            {
                _characterAI.Attack(target);
                if (_transform.GetComponent<IndicateObjOnMap>() == null)
                {
                    IndicateObjOnMap indicateObj = _transform.gameObject.AddComponent<IndicateObjOnMap>();
                    indicateObj.Color = Color.red;
                    indicateObj.Scale = Vector3.one * 0.3f;
                }
            }
        }

        /// <summary>
        /// Checks automatic, shotgun, pistol and rocketgun in that order and stops at the first one
        /// held with more than zero bullets.
        /// </summary>
        private bool HasRangedWeapon(){
            Inventory _inventar = _transform.GetComponent<Inventory>();
			Weapon.WeaponID result = Weapon.WeaponID.noWeapon;
			
			if(result == Weapon.WeaponID.noWeapon)
				result = CheckWeapon(Weapon.WeaponID.automatic, _inventar);
			
			if(result == Weapon.WeaponID.noWeapon)
				result = CheckWeapon(Weapon.WeaponID.shotgun, _inventar);
			
			if(result == Weapon.WeaponID.noWeapon)
				result = CheckWeapon(Weapon.WeaponID.pistol, _inventar);
				
			if(result == Weapon.WeaponID.noWeapon)
				result = CheckWeapon(Weapon.WeaponID.rocketgun, _inventar);
			
			if(result != Weapon.WeaponID.noWeapon)
				return true;
			return false;				
        }
        
        private Weapon.WeaponID CheckWeapon(Weapon.WeaponID weapon, Inventory _inventar){
			if(_inventar.HasWeapon(weapon) && _inventar.BulletsCount(weapon) > 0)
				return weapon;
			return Weapon.WeaponID.noWeapon;
		}
	
		/// <summary>
		/// Returns the first car in FindObjectsOfType order, not the nearest, that has no
		/// HumanDriver and is within 30 units.
		/// </summary>
		private Transform SearchEmptyCar(){

            CarSeatsSystem[] cars = GameObject.FindObjectsOfType<CarSeatsSystem>();

            foreach (CarSeatsSystem car in cars){
                if (car.HumanDriver)
                    continue;
                if(Vector3.Distance(_transform.position, car.transform.position) < _radius)
                    return car.transform.root;
            }

            return null;
		}
	}
}
