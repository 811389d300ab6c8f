using UnityEngine;

/// <summary>
/// Base for objects held in hand; isOn records whether the item is active.
/// </summary>
public class ItemInHand : MonoBehaviour
{
    protected bool isOn;
    public Transform parentTransform;
    // Use this for initialization
    void Start()
    {
        // Snaps onto parentTransform's origin. The local rotation and scale are left as they are.
        transform.SetParent(parentTransform);
        transform.localPosition = Vector3.zero;
    }


    // Update is called once per frame
    void Update()
    {

    }
    public virtual void On()
    {
        isOn = true;
    }

    public virtual void Off()
    {
        isOn = false;
    }
}
