/*
 * Runs an AI character's combat while it is in the attack state, once per fixed physics step. Each
 * step first runs a close-range check for ranged weapons, at most once per 0.1 s, that either
 * strikes or dodges. It then either counts down to leaving the state when the target is gone or
 * dead, or refreshes the aim point, reselects a weapon every 3 s and runs the ranged or melee
 * branch. Both branches share _attackTimeAvalible, a budget that allows about one second of
 * attacking and then about one second of rest. Speed, follow point and aim are written onto the AI
 * and controller rather than returned.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class AttackStateAIBehaviour : AIBehaviour
    {
        /// <summary>
        /// Used three ways: as the 0.1 s period of the close-range check, as the minimum stamina
        /// needed to attack, and as the aim jitter fraction of the target distance.
        /// </summary>
        private const float _aimAccurancy = 0.1f;
        private Inventory _inventar;
        /// <summary>
        /// Attack budget in seconds. It counts down by fixedDeltaTime while attacking and is
        /// clamped to -1 once negative. It then counts back up while attacking is blocked and snaps
        /// to 1 when it reaches 0.
        /// </summary>
        private float _attackTimeAvalible = 1f;
        /// <summary>
        /// Seconds to wait after the target is lost before returning to the previous state.
        /// </summary>
        private const float _attackTimeLimit = 1f;
        private float _distanceToTarget;
        private float _recalcParamsTimeStamp;
        /// <summary>
        /// Point actually aimed at: the target's spine bone when it has an Animator, otherwise the
        /// target itself; _targetForAttackRoot remembers which target it was computed for.
        /// </summary>
        private Transform _targetForAttack;
        private CharLife _targetForAttackCharLife;
        private Transform _targetForAttackRoot;
        /// <summary>
        /// Accumulates fixed steps so the close-range check in OnFixedUpdate runs only once per 0.1
        /// s.
        /// </summary>
        private float _lastFixedDeltaTime;
        /// <summary>
        /// Remaining wind-up before a melee hit, loaded from PreperingMeleeAttackTime.
        /// </summary>
        private float _delayBeforeMeleeAttack;
        /// <summary>
        /// Earliest time SetAimingTargetPos will accept a new aim point.
        /// </summary>
        private float _nextTimeAiming;
        private float meleeAttackDistance = 1.2f;
        private float rangeAttackDistance = 30f;
        /// <summary>
        /// Time at which the state is left after losing the target; -1 means no countdown is
        /// running.
        /// </summary>
        private float _exitAttakeStateTimeStamp = -1;

        public AttackStateAIBehaviour(AICharacter character) : base(character)
        {
            // The inventory is read once here; weapon checks treat a missing one as holding
            // nothing.
            _inventar = _characterAI.transform.GetComponent<Inventory>();
        }

        // miscellaneous function for speed update in attack
        // returns whether the speed update did occur for normal update
        private bool SpeedUpdate() {
            // Sets a speed only in the Attack state, with a non-melee weapon and an upright
            // target. Under those conditions every distance case writes a speed, so the method
            // returns true. Otherwise the caller's fallback speeds apply.
            bool speedChanged = false;
            {
                // adjust speed by distance and facing to the target while attacking
                if (_characterAI.CurrentState == AICharacterState.Attack)
                {
                    RagdollHelper ragdoll = _characterAI.AttackTarget.GetComponent<RagdollHelper>();
                    // Excludes no weapon, the three bats, the knife and the molotov, so only the
                    // remaining weapons pass.
                    if (_characterController && _characterAI.AttackTarget && ragdoll && !ragdoll.ragdolled && _characterController.currentWeapon.weaponID != Weapon.WeaponID.noWeapon && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallMetalic && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallRed && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallWood && _characterController.currentWeapon.weaponID != Weapon.WeaponID.knife && _characterController.currentWeapon.weaponID != Weapon.WeaponID.molotov)
                    {
                        var distance = Vector3.Distance(_characterAI.AttackTarget.position, _characterAI.transform.position);
                        if (distance <= 0.9f)
                        {
                            // too close
                            var dirToTarget = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
                            var dot = Vector3.Dot(dirToTarget, _characterAI.transform.forward);
                            // Within 0.9 units the character goes full speed unless the target is
                            // roughly ahead; for example, dot 0.9 gives 0.3 and dot 0.1 gives 1.
                            _characterAI.CurrentSpeed = dot < 0.3f ? 1f : 0.3f;
                            speedChanged = true;
                        }
                        else if (distance > 1f && distance <= 10f)
                        {
                            // players is nearby
                            var dirToTarget = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
                            var dot = Vector3.Dot(dirToTarget, _characterAI.transform.forward);
                            // Same rule with a wider cone. Distances between 0.9 and 1 unit, and
                            // beyond 10 units, fall through to the reset below.
                            _characterAI.CurrentSpeed = dot < 0.5f ? 1f : 0.3f;
                            speedChanged = true;
                        }
                        else
                        {
                            // reset speed
                            _characterAI.CurrentSpeed = 1f;
                            speedChanged = true;
                        }
                    }
                }
            }
            return speedChanged;
        }

        private bool CanAttack
        {
            get
            {
                // Attack only with budget left, stamina above 0.1 and a target that is not
                // ragdolled.
                return _attackTimeAvalible > 0f && _characterController.staminaParam > _aimAccurancy && !TargetPlayerIsRagDolled();
            }
        }

        private void TakeBestRangedWeapon()
        {
            // Keep a held ranged weapon while it still has ammo.
            if (_characterController.currentWeapon is RangedWeapon && _characterController.currentWeapon.WeaponAmmo > 0)
            {
                return;
            }

            // Fixed priority: the five fireball weapons, then automatic, shotgun, pistol and
            // rocketgun; the first one with bullets in the inventory wins.
            Weapon.WeaponID iD = Weapon.WeaponID.noWeapon;
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.fireBall1);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.fireBall2);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.fireBall3);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.fireBall4);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.fireBall5);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.automatic);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.shotgun);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.pistol);
            if (iD == Weapon.WeaponID.noWeapon)
                iD = CheckWeapon(Weapon.WeaponID.rocketgun);
            if (iD != Weapon.WeaponID.noWeapon)
            {
                // Switches only when a weapon object is currently held and differs from the
                // choice.
                if (_characterController.currentWeapon && _characterController.currentWeapon.weaponID != iD)
                {
                    _characterController.TakeWeapon(iD);
                }
            }
            else
            {
                // No ranged weapon has bullets, so fall back to melee.
                TakeBestMeeleeWeapon();
            }
        }

        private Weapon.WeaponID CheckWeapon(Weapon.WeaponID weapon)
        {
            // Returns the weapon only if the inventory exists, holds it and has bullets for it;
            // otherwise returns noWeapon.
            if (_inventar && _inventar.HasWeapon(weapon) && _inventar.BulletsCount(weapon) > 0)
            {
                return weapon;
            }
            return Weapon.WeaponID.noWeapon;
        }

        private void TakeBestMeeleeWeapon()
        {
            // Later checks overwrite earlier ones, so the metallic bat beats wood, wood beats red
            // and any bat beats the knife. With none of them held, iD stays noWeapon and that is
            // what gets taken.
            Weapon.WeaponID iD = Weapon.WeaponID.noWeapon;
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.knife))
            {
                iD = Weapon.WeaponID.knife;
            }
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallRed))
            {
                iD = Weapon.WeaponID.baseBallRed;
            }
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallWood))
            {
                iD = Weapon.WeaponID.baseBallWood;
            }
            if (_inventar && _inventar.HasWeapon(Weapon.WeaponID.baseBallMetalic))
            {
                iD = Weapon.WeaponID.baseBallMetalic;
            }
            if (_characterController.currentWeapon && _characterController.currentWeapon.weaponID != iD)
            {
                _characterController.TakeWeapon(iD);
            }
        }

        public override void OnFixedUpdate()
        {
            // Close-range reaction, throttled to one run per 0.1 s of accumulated fixed time; with
            // fixedDeltaTime 0.02 it runs every fifth step.
            _lastFixedDeltaTime += Time.fixedDeltaTime;
            if (_lastFixedDeltaTime >= _aimAccurancy)
            {
                _lastFixedDeltaTime = 0f;
                AICharacterState currentState = _characterAI.CurrentState;
                if (currentState == AICharacterState.Attack)
                {
                    // This return skips the rest of the method for this step, not just the
                    // close-range check.
                    if (_characterAI.AttackTarget == null)
                    {
                        return;
                    }
                    RagdollHelper crh = _characterAI.CurrentRagdollHelper;
                    // Same non-melee filter as SpeedUpdate, plus the target being closer than 0.9
                    // units.
                    if (_characterController && _characterAI.AttackTarget && crh && !crh.ragdolled && _characterController.currentWeapon && _characterController.currentWeapon.weaponID != Weapon.WeaponID.noWeapon && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallMetalic && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallRed && _characterController.currentWeapon.weaponID != Weapon.WeaponID.baseBallWood && _characterController.currentWeapon.weaponID != Weapon.WeaponID.knife && _characterController.currentWeapon.weaponID != Weapon.WeaponID.molotov && Vector3.Distance(_characterAI.AttackTarget.position, _characterAI.transform.position) < 0.9f)
                    {
                        var dirToTarget = (_characterAI.AttackTarget.position - _characterAI.transform.position).normalized;
                        var dot = Vector3.Dot(dirToTarget, _characterAI.transform.forward);
                        // Strike only when facing the target within about 37 degrees (acos 0.8).
                        // Otherwise dodge: half the time back off, and a quarter of the time each
                        // step left or right.
                        if (dot > 0.8f && dot < 1f)
                        {
                            _characterController.MeleeAttack(1f);
                        }
                        else
                        { // randomly
                            var rnd = Random.value;
                            if (rnd < 0.5f)
                            {
                                _characterController.Backward();
                            }
                            else
                            if (rnd < 0.75f)
                            {
                                _characterController.StepLeft();
                            }
                            else
                            {
                                _characterController.StepRight();
                            }
                        }
                    }
                }
            }

            // The target counts as lost when it is missing, inactive or dead. The health test only
            // applies when the cached CharLife belongs to the current target.
            if (_characterAI.AttackTarget == null || !_characterAI.AttackTarget.gameObject.activeInHierarchy || (_targetForAttackCharLife && _targetForAttackCharLife.transform == _characterAI.AttackTarget && _targetForAttackCharLife.CurrentHealth <= 0f))
            {
                if (_exitAttakeStateTimeStamp < 0)
                {
                    // On the first lost step, start the one-second countdown, drop the aim point
                    // and stop firing.
                    _exitAttakeStateTimeStamp = Time.time + _attackTimeLimit;
                    _targetForAttack = null;
                    if (_characterController.currentWeapon)
                    {
                        _characterController.currentWeapon.StopAttack();
                    }
                }
                else
                if (Time.time > _exitAttakeStateTimeStamp)
                {
                    // After the countdown, go back to the state that was active before attacking
                    // and holster the weapon.
                    _characterAI.ChangeState(_characterAI.PreviousState);
                    _characterController.TakeWeapon(Weapon.WeaponID.noWeapon);
                }
                return;
            }

            // A valid target cancels any running exit countdown.
            _exitAttakeStateTimeStamp = -1;
            _distanceToTarget = (_transform.position - _characterAI.AttackTarget.position).magnitude;
            // Recompute the aim point and health component when the target changes, or when the
            // aim transform is gone or inactive.
            if (_targetForAttack == null || !_targetForAttack.gameObject.activeInHierarchy || _targetForAttackRoot != _characterAI.AttackTarget)
            {
                _targetForAttackRoot = _characterAI.AttackTarget;
                _targetForAttack = RecalcTargetForAttack(_characterAI.AttackTarget);
                _targetForAttackCharLife = _characterAI.AttackTarget.GetComponent<CharLife>();
            }
            if (Time.time > _recalcParamsTimeStamp)
            {
                // Weapon choice is reconsidered at most once every 3 s.
                TakeBestRangedWeapon();
                _recalcParamsTimeStamp = Time.time + 3f;
            }

            if (_characterController.currentWeapon is RangedWeapon)
            {
                if (_distanceToTarget < rangeAttackDistance)
                {
                    // A normalized local z above 0.3 means the target lies within about 72 degrees
                    // of straight ahead. Outside that cone the character aims forward and holds
                    // fire.
                    if (_transform.InverseTransformPoint(_characterAI.AttackTarget.position).normalized.z > 0.3f)
                    {
                        if (CanAttack)
                        {
                            // A player not yet registered as this character's active enemy is not
                            // fired on, though the budget below still drains.
                            if (_characterAI.AttackTarget.CompareTag("Player") && !FightningController.Instance.IsActiveEnemy(_characterController))
                            {
                                // если персонаж в состоянии нападения, но еще не стал противником, игнорируем атаки и продолжаем двигаться к точке атаки
                            }
                            else
                            if (_characterController.currentWeapon && _characterController.currentWeapon is RangedWeapon)
                            {
                                _characterController.currentWeapon.StartAttack(_characterController.strangthParam);
                            }
                            // With fixedDeltaTime 0.02, a budget of 1 lasts about 50 steps. It is
                            // then set to -1 and needs about 50 more steps to refill.
                            _attackTimeAvalible -= Time.fixedDeltaTime;
                            if (_attackTimeAvalible < 0f)
                            {
                                _attackTimeAvalible = -1f;
                            }
                        }
                        else
                        {
                            _attackTimeAvalible += Time.fixedDeltaTime;
                            if (_attackTimeAvalible >= 0f)
                            {
                                _attackTimeAvalible = 1f;
                            }
                            if (_characterController.currentWeapon)
                            {
                                _characterController.currentWeapon.StopAttack();
                            }
                        }
                        var distToTarget = Vector3.Distance(_transform.position, _targetForAttack.position);
                        // Adds random world x and z offsets of up to 10% of the distance each; at
                        // 20 units that is up to 2 units per axis. Most calls are ignored because
                        // SetAimingTargetPos accepts only one point per second.
                        SetAimingTargetPos(_targetForAttack.position + Vector3.right * Random.Range(-_aimAccurancy, _aimAccurancy) * distToTarget + Vector3.forward * Random.Range(-_aimAccurancy, _aimAccurancy) * distToTarget);
                    }
                    else
                    {
                        SetAimingTargetPos(_transform.position + _transform.forward * 3);
                        if (_characterController.currentWeapon)
                        {
                            _characterController.currentWeapon.StopAttack();
                        }
                    }
                    _characterAI.FollowPoint = _characterAI.AttackTarget.position;
                    // assaulting the enemy
					if (!SpeedUpdate())
					{
						// Fallback when SpeedUpdate did not apply. With rangeAttackDistance 30 the
						// thresholds are 4.5 and 22.5 units, so speed is 1 beyond 22.5 units and
						// 0.2 otherwise.
						_characterAI.CurrentSpeed = 0.2f;
						var rangeAttackDistanceDiv100 = rangeAttackDistance / 100;
						if (_distanceToTarget < rangeAttackDistanceDiv100 * 15f)
						{
							_characterAI.CurrentSpeed = 0.2f;
						}
						if (_distanceToTarget > rangeAttackDistanceDiv100 * 75f)
						{
							_characterAI.CurrentSpeed = 1f;
						}
					}
                }
                else
                {
                    // Beyond 30 units, stop firing and close in at run speed.
                    SetAimingTargetPos(_transform.position + _transform.forward * 3);
                    if (_characterController.currentWeapon)
                    {
                        _characterController.currentWeapon.StopAttack();
                    }
                    _characterAI.FollowPoint = _characterAI.AttackTarget.position;
                    // assaulting the enemy
					_characterAI.CurrentSpeed = _characterAI.runSpeed;
                }
                // Ranged combat never keeps a melee wind-up pending.
                _characterAI.PreperingMeleeAttackNow = false;
                return;
            }

            _characterAI.FollowPoint = _characterAI.AttackTarget.position;
            // Melee branch: strike within 1.2 units, otherwise run in.
            if (_distanceToTarget < meleeAttackDistance)
            {
                // A player not yet marked as an active enemy is backed away from, with the fight
                // animation flag set, instead of hit.
                if (_characterAI.AttackTarget.CompareTag("Player") && !FightningController.Instance.IsActiveEnemy(_characterController))
                {
                    _characterAI.PreperingMeleeAttackNow = false;
                    _characterController.Backward();
                    _characterController.GetComponent<Animator>().SetBool("SwitchToFight", true);
                    return;
                }
                else
                {
                    // Turn input is the target's sideways offset in local space, positive when the
                    // target is to the right.
                    _characterController.Rotate(TurnToFightingTarget(_characterAI.AttackTarget));
                }

                // assaulting the enemy
                _characterAI.CurrentSpeed = 0.2f;
                if (CanAttack)
                {
                    // With a wind-up time, the first step arms the delay and later steps count it
                    // down by fixedDeltaTime. The hit lands once the delay reaches zero; without a
                    // wind-up time the hit is immediate.
                    if (_characterAI.PreperingMeleeAttackTime > 0f)
                    {
                        if (!_characterAI.PreperingMeleeAttackNow)
                        {
                            _characterAI.PreperingMeleeAttackNow = true;
                            _delayBeforeMeleeAttack = _characterAI.PreperingMeleeAttackTime;
                        }
                        else
                        if (_delayBeforeMeleeAttack > 0f)
                        {
                            _delayBeforeMeleeAttack -= Time.fixedDeltaTime;
                        }
                        else
                        {
                            _characterAI.PreperingMeleeAttackNow = false;
                            _characterController.MeleeAttack(1f);
                            _attackTimeAvalible -= Time.fixedDeltaTime;
                            if (_attackTimeAvalible < 0f)
                            {
                                _attackTimeAvalible = -1f;
                            }
                        }
                    }
                    else
                    {
                        _characterAI.PreperingMeleeAttackNow = false;
                        _characterController.MeleeAttack(1f);
                        _attackTimeAvalible -= Time.fixedDeltaTime;
                        if (_attackTimeAvalible < 0f)
                        {
                            _attackTimeAvalible = -1f;
                        }
                    }
                }
                else
                {
                    _characterAI.PreperingMeleeAttackNow = false;
                    // Attacking is blocked by budget, stamina or a ragdolled target: cancel any
                    // wind-up and refill the budget.
                    _attackTimeAvalible += Time.fixedDeltaTime;
                    if (_attackTimeAvalible >= 0f)
                    {
                        _attackTimeAvalible = 1f;
                    }
                }
            }
            else
            {
                // An unconfirmed player within 3 units is faced from a standstill instead of
                // approached.
                if (_characterAI.AttackTarget.CompareTag("Player") && !FightningController.Instance.IsActiveEnemy(_characterController) && _distanceToTarget < 3)
                {
                    _characterAI.CurrentSpeed = 0f;
                    _characterController.Rotate(TurnToFightingTarget(_characterAI.AttackTarget));
                    _characterController.GetComponent<Animator>().SetBool("SwitchToFight", true);
                    return;
                }
                else
                {
                    // assaulting the enemy
                    _characterAI.CurrentSpeed = _characterAI.runSpeed;
                    // Clears the fight animation flag set by the waiting branches.
                    _characterController.GetComponent<Animator>().SetBool("SwitchToFight", false);
                }
            }
        }

        private float TurnToFightingTarget(Transform target)
        {
            // Local x of the target: its signed sideways offset, used as turn input.
            return _transform.InverseTransformPoint(target.position).x;
        }

        private void SetAimingTargetPos(Vector3 position)
        {
            // Aim updates are limited to one per second; calls in between are dropped, not queued.
            if (Time.time < _nextTimeAiming)
            {
                return;
            }
            _nextTimeAiming = Time.time + 1f;
            _characterController.AimTargetPos = position;
        }

        private bool TargetPlayerIsRagDolled()
        {
            // Returns false when there is no target or the target has no RagdollHelper.
            Transform attackTarget = _characterAI.AttackTarget;
            if (attackTarget != null)
            {
                if (!attackTarget.GetComponent<RagdollHelper>())
                {
                    return false;
                }
                return attackTarget.GetComponent<RagdollHelper>().ragdolled;
            }
            return false;
        }

        private Transform RecalcTargetForAttack(Transform target)
        {
            // Humanoid targets are aimed at the spine bone; anything without an Animator is aimed
            // at its own origin.
            Animator component = target.GetComponent<Animator>();
            if (component)
            {
                return component.GetBoneTransform(HumanBodyBones.Spine);
            }
            return target;
        }
    }
}
