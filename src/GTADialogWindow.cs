/*
 * Builds a modal mission dialog from a Resources prefab, fills in the title, description and
 * rewards, and pauses the game until a button closes it. Show registers the window with
 * GTAUIManager and brings its canvas to the front. Each button runs its optional callback and then
 * Close, which removes the canvas, unpauses and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class GTADialogWindow : MonoBehaviour
{
	public Button acceptButton;
	public Button discardButton;

	public Text expText;
	public Text goldText;
	public Text titleText;
	public Text descrText;


	public delegate void AcceptHadler();
	public delegate void DiscardHandler();


	public static GTADialogWindow Show(string title, string descr, int goldAward, int xpAward, bool isBonus, AcceptHadler OnAccept = null, DiscardHandler OnDiscard = null)
	{
		// The bonus flag only picks which prefab is loaded; both prefabs must carry the same
		// button and text fields.
		GTADialogWindow g_prefab = Resources.Load<GTADialogWindow>(isBonus ? "GTADialogWindow WithBonus": "GTADialogWindow");
		GTADialogWindow w = GameObject.Instantiate(g_prefab);
        UIManager.SetToFront(w.GetComponent<Canvas>());
        w.transform.localScale = Vector3.one;

        w.transform.SetAsLastSibling();
        GTAUIManager.Instance._missionAcceptWindow = w.GetComponent<UIManageblePanel>();
        GTAUIManager.Instance.UIType = UIPanelState.missionAccept;


        // A button is shown only when a callback is given for it; the discard button is optional
        // in the prefab, so it is null-checked before use.
        if(w.discardButton)
			w.discardButton.gameObject.SetActive(OnDiscard != null);
		w.acceptButton.gameObject.SetActive(OnAccept != null);

		w.acceptButton.onClick.AddListener(() => {
			if(OnAccept != null)
				OnAccept();
			w.Close();
		});

		if(w.discardButton)
		w.discardButton.onClick.AddListener(() => {
			if(OnDiscard != null)
				OnDiscard();
			w.Close();
		});

		w.descrText.text = descr;
		w.titleText.text = title;
		w.goldText.text = goldAward.ToString();
		w.expText.text = xpAward.ToString();
		AppInfo.Instance.Pause = true;
		return w;
	}

    /// <summary>
    /// Re-asserts the pause every frame while the window is open, so pause stays on even if
    /// something else clears it.
    /// </summary>
    private void Update()
    {
        AppInfo.Instance.Pause = true;
    }

    void Close()
	{
        // Close runs after the callback, so a callback still sees the game paused.
        UIManager.Remove(GetComponent<Canvas>());
        AppInfo.Instance.Pause = false;
		Destroy(gameObject);
	}
}
