/*
 * Shows a two-button question dialog built from the DialogWindowExpPoint Resources prefab. Show
 * wires each button to its optional callback followed by Close. The app stays paused from Show
 * until Close unpauses it and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowExpPoint : MonoBehaviour
{
    public Button acceptButton;
    public Button discardButton;

    public Text questionText;

    public delegate void AcceptHadler();

    public delegate void DiscardHandler();

    // Update is called once per frame
    void Update()
    {
        // Set every frame so the pause holds for as long as the dialog exists.
        AppInfo.Instance.Pause = true;
    }

    public static DialogWindowExpPoint Show(string text, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        DialogWindowExpPoint dialogPrefab = Resources.Load<DialogWindowExpPoint>("DialogWindowExpPoint");

        DialogWindowExpPoint dialog = Instantiate<DialogWindowExpPoint>(dialogPrefab);

        UIManager.SetToFront(dialog.GetComponent<Canvas>());

        dialog.transform.localScale = Vector3.one;

        dialog.transform.SetAsLastSibling();

        dialog.acceptButton.onClick.AddListener(() =>
        {
            if (OnAccept != null)
                OnAccept();

            dialog.Close();
        });

        dialog.discardButton.onClick.AddListener(() =>
        {
            if (OnDiscard != null)
                OnDiscard();

            dialog.Close();
        });

        dialog.questionText.text = text;

        AppInfo.Instance.Pause = true;

        return dialog;
    }

    private void Close()
    {
        // The canvas is removed from UIManager before the object is destroyed.
        UIManager.Remove(GetComponent<Canvas>());

        AppInfo.Instance.Pause = false;

        Destroy(gameObject);
    }
}
