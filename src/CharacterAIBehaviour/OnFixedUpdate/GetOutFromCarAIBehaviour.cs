/*
 * Makes the character run to the car in FollowTarget. After it stays within 4 units for 3 s of
 * fixed steps, and if it can stand and the car moves slower than 5 units/s, it pulls the human
 * driver out and attacks them. Moving beyond 4 units restarts the wait, and each attempt resets
 * it, so attempts repeat every 3 s.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class GetOutFromCarAIBehaviour : AIBehaviour
    {
        public GetOutFromCarAIBehaviour(AICharacter character) : base(character)
        {
            // If the target is not a car with a human driver, the character drops straight back to
            // Neutral.
            if (_characterAI.FollowTarget == null || (_characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>() == null) || (_characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver == null) )
            {
                _characterAI.FollowPoint = Vector3.zero;
                _characterAI.ChangeState(AICharacterState.Neutral);
            }
        }

        private float _getoutTimer = 0f;
        private float _getoutDelay = 3;

        public override void OnFixedUpdate()
        {
            if (!_characterAI.FollowTarget)
            {
                _characterAI.ChangeState(_characterAI.PreviousState);
                return;
            }
            _characterAI.FollowPoint = _characterAI.FollowTarget.position;
            _characterAI.CurrentSpeed = _characterAI.runSpeed;
            if (Vector3.Distance(_transform.position, _characterAI.FollowTarget.position) > 4f)
            {
                _getoutTimer = 0f;
                return;
            }

            if (_getoutTimer < _getoutDelay)
            {
                _getoutTimer += Time.fixedDeltaTime;
                return;
            }

            if (_characterController.GetIsStandable())
            {
                // Reads the car's Rigidbody speed; the driver is only pulled out below 5 units/s.
                if (_characterAI.FollowTarget.GetComponent<Rigidbody>().velocity.magnitude < 5f)
                {
                    if (_characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>() && _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver)
                    {
                        // The driver is unseated before being attacked.
                        _characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(null, false);
                        _characterAI.Attack(_characterAI.FollowTarget.GetComponentInChildren<CarSeatsSystem>().HumanDriver);
                    }
                }
            }
            // Resets the timer whether or not the driver was pulled out, so the next attempt waits
            // another 3 s.
            _getoutTimer = 0f;
        }
    }
}
