/*
 * Shows a short notice with one OK button, from the Resources prefab "AlertWindow". The text is
 * looked up in the localization first, so a key or a ready text may be passed. Without the prefab
 * the notice is only logged.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : MonoBehaviour
{
    public Text messageText;
    public Button okButton;

    public static void Show(string text)
    {
        text = XLocalization.Get(text);

        AlertWindow prefab = Resources.Load<AlertWindow>("AlertWindow");
        if (prefab == null)
        {
            Debug.Log("[AlertWindow] " + text);
            return;
        }

        AlertWindow window = Instantiate<AlertWindow>(prefab);
        UIManager.SetToFront(window.GetComponent<Canvas>());
        window.transform.localScale = Vector3.one;
        window.messageText.text = text;
        window.okButton.onClick.AddListener(window.Close);
    }

    void Close()
    {
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }
}
