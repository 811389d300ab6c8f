/*
 * Shows a two-button question dialog from a Resources prefab. Show creates it and wires each
 * button to run its optional callback and then Close. The app stays paused until Close removes the
 * canvas, unpauses the app and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindow : MonoBehaviour
{
    public Button acceptButton;
    public Button discardButton;

    public Text questionText;
    
    public delegate void AcceptHadler();

    public delegate void DiscardHandler();

	// Update is called once per frame
	void Update ()
    {
        // Sets the pause again every frame while the dialog exists, so other code that clears it
        // has no effect until Close.
        AppInfo.Instance.Pause = true;
    }

    public static DialogWindow Show(string text, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
    {
        DialogWindow dialogPrefab = Resources.Load<DialogWindow>("DialogWindow");

        DialogWindow dialog = Instantiate<DialogWindow>(dialogPrefab);

        UIManager.SetToFront(dialog.GetComponent<Canvas>());

        dialog.transform.localScale = Vector3.one;

        dialog.transform.SetAsLastSibling();

        dialog.acceptButton.onClick.AddListener(() =>
        {
            if (OnAccept != null)
                OnAccept();

            // The callback runs before Close, so it still sees the app paused.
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
        UIManager.Remove(GetComponent<Canvas>());

        AppInfo.Instance.Pause = false;

        Destroy(gameObject);
    }
}
