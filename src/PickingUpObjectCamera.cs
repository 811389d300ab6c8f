/*
 * Takes over the camera during a pick-up. On enable it turns off CameraFollowChar and jumps past
 * the player's current object. A coroutine then drifts the camera upward while it keeps looking at
 * the player for PickUpDelay plus 0.5 seconds, and finally disables this component, which turns
 * the follow camera back on.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

public class PickingUpObjectCamera : MonoBehaviour
{
    private Transform _character;
    private Transform _pickedObject;
    private float _time;

    void OnEnable()
    {
        _character = GameObject.FindGameObjectWithTag("Player").transform;
        _pickedObject = _character.GetComponent<GTAThirdPersonCharacter>().PickUpObjectController.CurrentObject.transform;
        _time = _character.GetComponent<GTAThirdPersonCharacter>().PickUpObjectController.PickUpDelay + 0.5f/*время на подход к площадке*/;

        GetComponent<CameraFollowChar>().enabled = false;

        // Moves to the camera position mirrored through the object, keeping the camera's own
        // height.
        Vector3 newPosition = transform.position + ((_pickedObject.position - transform.position) * 2.0f);
        transform.position = new Vector3(newPosition.x, transform.position.y, newPosition.z);
        transform.LookAt(_character.position);

        StartCoroutine(Animation());
    }

    void OnDisable()
    {
        GetComponent<CameraFollowChar>().enabled = true;
    }

    IEnumerator Animation()
    {
        float t = _time;
        while (t > 0)
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            
            // Each step adds a fixedDeltaTime / _time share, so over the whole run the camera
            // rises about 1 unit and slides about 0.25 along world right.
            transform.position += (Vector3.up + Vector3.right/4f) * Time.fixedDeltaTime / _time;
            transform.LookAt(_character.position);
            t -= Time.fixedDeltaTime;
        }
        enabled = false;
    }
}
