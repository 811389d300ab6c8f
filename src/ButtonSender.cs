/*
 * Re-raises a UI Button click as a UnityEvent carrying this object's Transform, so a shared
 * listener knows which button was pressed; the Button must sit on the same object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonSender : MonoBehaviour
{
    #region Fields

    public EventSender onCLick = new EventSender();

    [Serializable]
    public class EventSender : UnityEvent<Transform> { }
    #endregion Fields

    #region Methods

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            onCLick.Invoke(transform);
        });
    }

    private void Destroy()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
    }
    #endregion Methods
}
