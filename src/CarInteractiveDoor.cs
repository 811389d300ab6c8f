/*
 * Animates a car door between its starting local rotation and a rotation turned 90 degrees about
 * the car's up axis. The sign of the turn depends on which side of the car the door is on. Setting
 * IsOpened to a new value starts a short swing coroutine when the object is active, and snaps the
 * rotation when it is not; setting the current value does nothing. Both rotations are captured in
 * Start, so they reflect the door's pose at that moment.
 */
using System.Collections;
using UnityEngine;

public class CarInteractiveDoor : MonoBehaviour
{
    private bool _isOpened;
    private Quaternion _closedRot = new Quaternion();
    private Quaternion _openedRot = new Quaternion();

    public bool IsOpened
    {
        get
        {
            return _isOpened;
        }

        set
        {
            if(_isOpened != value)
            {
                if(value == true)
                {
                    if(!this.gameObject.activeInHierarchy)
                    {
                        transform.localRotation = _openedRot;
                    }
                    else
                    {
                        StartCoroutine(OpenDoor());
                    }
                }
                else
                {
                    if (!this.gameObject.activeInHierarchy)
                    {
                        transform.localRotation = _closedRot;
                    }
                    else
                    {
                        StartCoroutine(CloseDoor());
                    }
                }
            }
            _isOpened = value;
        }
    }

    void Start()
    {
        _closedRot = transform.localRotation;

        // The door's side comes from its position in the root's local space: negative x opens with
        // +90 degrees and positive x with -90, so doors on opposite sides turn in opposite
        // directions.
        if (transform.root.InverseTransformPoint(transform.position).x < 0)
        {
            // The root's up vector is converted into the door's local space because the turn is
            // applied after localRotation.
            _openedRot = transform.localRotation * Quaternion.AngleAxis(90, transform.InverseTransformVector(transform.root.up));
        }
        else
        {
            _openedRot = transform.localRotation * Quaternion.AngleAxis(-90, transform.InverseTransformVector(transform.root.up));
        }
    }

   private IEnumerator OpenDoor()
    {
        float lerpVol = 0;

        while (lerpVol < 1)
        {
            // At 3 per second of physics time, the swing takes about a third of a second: with a
            // 0.02 step that is 17 steps, after which the final rotation is set exactly.
            lerpVol += Time.fixedDeltaTime * 3f;
            transform.localRotation = Quaternion.Lerp(_closedRot, _openedRot, lerpVol);
            yield return new WaitForFixedUpdate();
        }
        transform.localRotation = _openedRot;
    }

    private IEnumerator CloseDoor()
    {
        float lerpVol = 0;

        while (lerpVol < 1)
        {
            lerpVol += Time.fixedDeltaTime * 3f;
            transform.localRotation = Quaternion.Lerp(_openedRot, _closedRot, lerpVol);
            yield return new WaitForFixedUpdate();
        }
        transform.localRotation = _closedRot;
    }
}
