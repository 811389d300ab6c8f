/*
 * Holds the settings for a group of collapsible sections: the transition mode and how long a
 * transition takes. The required components make Unity add a vertical layout, a size fitter and a
 * toggle group next to it. This class only stores the two values and exposes them as properties.
 */
namespace UnityEngine.UI.Extensions {
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]

    public class Accordion : MonoBehaviour {

        [SerializeField]
        private Transition m_Transition = Transition.Instant;
        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public enum Transition
        {
            Instant,
            Tween
        }

        #region Public Properties

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }

        #endregion
    }
}
