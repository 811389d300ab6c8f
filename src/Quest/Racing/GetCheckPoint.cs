/*
 * Turns trigger hits on a race checkpoint into one shared static event that RaceGame listens to,
 * passing the checkpoint, the hitting object's root and the checkpoint's renderer.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Quest.Racing
{
    public class GetCheckPoint : MonoBehaviour
    {
        public class EvenTriggerEnter : UnityEvent<GetCheckPoint, GameObject, MeshRenderer>
        { }

        public static EvenTriggerEnter OnEvenetTriggerEnter = new EvenTriggerEnter();

        public bool isFinishPoint;
        
        private MeshRenderer m_meshRenderer;

        void Awake()
        {
            m_meshRenderer = GetComponent<MeshRenderer>();

            if (m_meshRenderer == null)
            {
                m_meshRenderer = GetComponentInChildren<MeshRenderer>();
            }
        }

        private void OnEnable()
        {
            // True only for the last child of its parent, e.g. index 4 of 5 children.
            isFinishPoint = transform.parent.childCount == transform.GetSiblingIndex() + 1;
        }

        private void OnTriggerEnter(Collider other)
        {
            CarRacing carRacing = other.GetComponentInParent<CarRacing>();

            // Objects with no CarRacing always raise the event; AI cars raise it only for their
            // next checkpoint.
            if (carRacing == null || (carRacing && carRacing.AccessTryInEnterToPoint(transform)))
            { 
                OnEvenetTriggerEnter.Invoke(this, other.transform.root.gameObject, m_meshRenderer);
            }
        }
    }
}
