/*
 * Runs an escape objective: this car is placed behind the main camera, its engine is started, and
 * each frame its AI controller is pointed at the camera transform. A spawned dialog slider shows
 * the distance to that target. Once the distance exceeds distanceToEscape, the dialog is removed
 * and the parent BaseQuest is completed as a success.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class BreakAwayFromPersecution : MonoBehaviour
{
    public Transform dialogWindow;
    public float distanceToEscape;
    public Vector3 offset;
    private Transform target;
    private Transform dialogWin;
    private Slider slider;
    private float value;

    // Use this for initialization
    void Start()
    {
        target = Camera.main.transform;
        StartCoroutine(GetComponent<RCC_CarControllerV3>().StartEngine());
        dialogWin = Instantiate(dialogWindow);
        slider = dialogWin.GetComponentInChildren<Slider>();
        // The slider's range is the escape distance, so the bar fills as the gap grows.
        slider.maxValue = distanceToEscape;
        // Offset is subtracted in world space, so it does not follow the camera's facing.
        transform.position = target.transform.position - offset;
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            GetComponent<RCC_AICarController>().target = target;
        }
        UpdateSlider();


    }

    void UpdateTarget()
    {
        if (CharParameters_Kostil.inst.gameObject.activeSelf)
        {
            target = CharParameters_Kostil.inst.gameObject.transform;
        }
        else if (Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar)
        {
            target = Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar;
        }
        else
        {
            Debug.Log("player died");
        }
    }

    void UpdateSlider()
    {
        if (target)
        {
            value = (transform.position - target.transform.position).magnitude;
            slider.value = value;
        }
        // value keeps its last reading when target is gone, so the check still uses the most
        // recent distance.
        if (slider.maxValue < value)
        {
            Destroy(dialogWin.gameObject);
            GetComponentInParent<BaseQuest>().Completed(true);

        }
    }
}
