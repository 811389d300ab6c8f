/*
 * Makes the Button on this object switch GTAUIManager to the panel state chosen in the inspector
 * when clicked, with character as the default.
 */
namespace GTAscripts
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GTAUIChanger : MonoBehaviour
    {
        [SerializeField]
        private UIPanelState panelToShow = UIPanelState.character;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            GTAUIManager.Instance.UIType = panelToShow;
        }
    }
}
