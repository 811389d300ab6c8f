/*
 * Shows the collection window as a lazily created singleton. The static entry points find an
 * instance in the scene or instantiate the Resources prefab, then Show or Close it. Show brings
 * the canvas to the front, pauses the app and switches to MAIN, which rebuilds one button per
 * entry in Collection.Instance.items. Close removes the canvas and hides the window. isAccessOpen
 * treats items as opening in list order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUI : MonoBehaviour
{
    private const string PREFAB_NAME = "CollectionUI";

    public RectTransform mainWindow;
    public RectTransform itemsContainer;

    public Text currentGold;

    /// <summary>
    /// Null until Init runs, and only ShowStatic and CloseStatic call Init, so Instance can still
    /// return null to other callers.
    /// </summary>
    private static CollectionUI instance;

    public CollectionItemButton collectionItemButtonPrefab;

    public AudioClip success;
    public AudioClip error;
    
    public enum CollectionUIState
    {
        NOVIS,
        MAIN
    }

    public CollectionUIState state;

    private Canvas canvas;

    public static CollectionUI Instance
    {
        get
        {
            return instance;
        }
    }

    public static void ShowStatic()
    {
        if (CollectionUI.Instance == null)
        {
            Init();
        }

        CollectionUI.Instance.Show();
    }

    public static void CloseStatic()
    {
        if (CollectionUI.Instance == null)
        {
            Init();
        }

        CollectionUI.Instance.Close();
    }

    /// <summary>
    /// Prefers an instance already in the scene so a second copy is not spawned; otherwise it
    /// clones the prefab loaded by name from a Resources folder.
    /// </summary>
    private static void Init()
    {
        CollectionUI twoShopUI = GameObject.FindObjectOfType<CollectionUI>();

        if (twoShopUI != null)
        {
            CollectionUI.instance = twoShopUI;
        }
        else
        {
            twoShopUI = Resources.Load<CollectionUI>(PREFAB_NAME);

            CollectionUI.instance = GameObject.Instantiate<CollectionUI>(twoShopUI);
        }
    }

    void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Show()
    {
        UIManager.SetToFront(canvas);

        ChangeState(CollectionUIState.MAIN);

        AppInfo.Instance.Pause = true;
    }

    public void Close()
    {
        UIManager.Remove(canvas);

        ChangeState(CollectionUIState.NOVIS);
    }

    private void UpdateCollectionUI()
    {
        // The old buttons are collected before any new ones are created, so only the previous set
        // is destroyed.
        CollectionItemButton[] buttons = itemsContainer.GetComponentsInChildren<CollectionItemButton>();

        if (buttons.Length > 0)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                Destroy(buttons[i].gameObject);
            }
        }

        if (Collection.Instance.items.Count > 0)
        {
            for (int i = 0; i < Collection.Instance.items.Count; i++)
            {
                CollectionItem item = Collection.Instance.items[i];

                CollectionItemButton itemButton = Instantiate<CollectionItemButton>(collectionItemButtonPrefab);

                // SetParent keeps world scale by default, so the scale is reset to one after
                // parenting under the container.
                itemButton.transform.SetParent(itemsContainer);

                itemButton.transform.localScale = Vector3.one;

                itemButton.Setup(item);
            }
        }
    }

    public bool isAccessOpen(string id)
    {
        int index = GetIndexItem(id);

        // The first item is always open. GetIndexItem also returns 0 for an unknown id, so such an
        // id is reported as open too.
        if (index == 0)
            return true;

        if (Collection.Instance.items[index - 1].CurrentItemState == CollectionItemState.Open)
            return true;

        return false;
    }

    private int GetIndexItem(string id)
    {
        for(int i = 0; i < Collection.Instance.items.Count; i++)
        {
            if (Collection.Instance.items[i].id == id)
                return i;
        }
        return 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the window only while this canvas is the top window, so it does nothing
        // here while another window is above.
        if (UIManager.isTopWindow(canvas))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    void ChangeState(CollectionUIState state)
    {
        this.state = state;

        mainWindow.gameObject.SetActive(state == CollectionUIState.MAIN);

        switch (state)
        {

            case CollectionUIState.NOVIS:

                break;

            case CollectionUIState.MAIN:
                UpdateCollectionUI();
                break;
        }
    }

}
