/*
 * Gives a character's Animator another controller for a kneel and stand-up sequence, then restores
 * the previous one. Bone rotations, position and angles are saved around each swap so the pose
 * does not jump. SwitchAnimator stores the callbacks that OnEndSitDownKnee and OnEndStendingUp
 * forward to, and the stand-up end also destroys the component. Update ends the sequence early
 * when the character can no longer stand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.ThirdPerson;

public class BombDeminingSwitchAnimatorControler : MonoBehaviour
{
    #region Fields

    private RuntimeAnimatorController _lastAnimatorController;

    private UnityAction _onSitDownKnee;
    private UnityAction _onStandingup;

    private GTAThirdPersonCharacter _GTAThirdPersonCharacter;

    private Vector3 _lastEulerangles;
    private Vector3 _lastPosition;

    /// <summary>
    /// Holds the world rotation of one humanoid bone; Set writes it back.
    /// </summary>
    [Serializable]
    public class DataBone
    {
        public HumanBodyBones humanBodyBones;
        public Quaternion localRotation;

        public DataBone(Transform transform, HumanBodyBones humanBodyBones)
        {
            this.humanBodyBones = humanBodyBones;
            localRotation = transform.rotation;
        }

        public void Set(Transform transform)
        {
            transform.rotation = localRotation;
        }
    }

    private List<DataBone> listBones = new List<DataBone>();
    #endregion Fields

    #region Methods

    /// <summary>
    /// Rebuilds the list from scratch. LastBone is the enum's count marker, and bones the rig lacks
    /// return null from GetBoneTransform, so both are skipped.
    /// </summary>
    public void SaveBones()
    { 
        listBones = new List<DataBone>();

        var animator = GetComponent<Animator>();

        var values = (HumanBodyBones[])Enum.GetValues(typeof(HumanBodyBones));

        for (int i = 0; i < values.Length; i++)
        {
            HumanBodyBones humanBodyBones = (HumanBodyBones)i;
            if (humanBodyBones == HumanBodyBones.LastBone)
            {
                continue;
            }
            
            var currentTransform = animator.GetBoneTransform(humanBodyBones);

            if (currentTransform)
            {
                listBones.Add(new DataBone(currentTransform, humanBodyBones));
            }
        }
    }

    /// <summary>
    /// Uses the list from the last SaveBones, looking each bone up again on the current Animator.
    /// </summary>
    private void RestoreBones()
    {
        var animator = GetComponent<Animator>();

        foreach (var item in listBones)
        {
            Transform currentTransform = animator.GetBoneTransform(item.humanBodyBones);
            item.Set(currentTransform);
        }
    }

    private void SaveLastCoordinate()
    {
        SaveBones();

        _lastEulerangles = transform.eulerAngles;
        _lastPosition = transform.position;
    }

    private void RestoreLastCoordinate()
    {
        RestoreBones();

        transform.eulerAngles = _lastEulerangles;
        transform.position = _lastPosition;
    }

    /// <summary>
    /// The old controller and pose are captured first; speed resets to 1, undoing any 5 or 100 set
    /// earlier, and the pose is reapplied after the swap.
    /// </summary>
    public void SwitchAnimator(RuntimeAnimatorController animatorController, UnityAction onSitDownKnee, UnityAction onStandingup)
    {
        _onSitDownKnee = onSitDownKnee;
        _onStandingup = onStandingup;

        _lastAnimatorController = GetComponent<Animator>().runtimeAnimatorController;

        SaveLastCoordinate();

        var animator = GetComponent<Animator>();
        animator.runtimeAnimatorController = animatorController;

        animator.speed = 1f;

        RestoreLastCoordinate();
    }

    /// <summary>
    /// Fires the Standingup trigger of the swapped controller; isFaster plays it at speed 5, which
    /// OnEndStendingUp resets to 1.
    /// </summary>
    public void StendingUp(bool isFaster = false)
    {
        var animator = GetComponent<Animator>();
        
        if (isFaster)
        {
            animator.speed = 5f;
        }

        animator.SetTrigger("Standingup");
    }

    public void FastBackSwitch()
    {
        GetComponent<Animator>().runtimeAnimatorController = _lastAnimatorController;

        RestoreLastCoordinate();
    }

    public void OnEndSitDownKnee()
    {
        _onSitDownKnee();
    }

    public void OnEndStendingUp()
    {
        GetComponent<Animator>().speed = 1f;
        GetComponent<Animator>().runtimeAnimatorController = _lastAnimatorController;

        // Position and angles return to those saved in SwitchAnimator, and bones to the latest
        // SaveBones.
        RestoreLastCoordinate();

        _onStandingup();


        Destroy(this);
    }

    private void Update()
    {
        // A ragdolled character skips the rest of the sequence: the turning component is removed
        // and the stand-up end path runs at once.
        if (IsRagdolled())
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                Destroy(player.GetComponent<AroundToTarget>());
            }
            OnEndStendingUp();

            enabled = false;
        }
    }

    /// <summary>
    /// Caches the character component; without one, the character never counts as ragdolled.
    /// </summary>
    private bool IsRagdolled()
    {
        if (!_GTAThirdPersonCharacter)
        {
            _GTAThirdPersonCharacter = GetComponent<GTAThirdPersonCharacter>();
        }

        if (_GTAThirdPersonCharacter == null)
        {
            return false;
        }

        return !_GTAThirdPersonCharacter.GetIsStandable();
    }
    #endregion Methods
}
