/*
 * Keeps a marker arrow above a target transform. It hides the arrow while the target is inactive
 * and destroys it once the target is gone. Its first child bobs between two local heights while
 * spinning, and the spin reverses with each change of direction. UpdateNewArrowPosition sets the
 * target and height; it relies on Awake having cached the child, which Instantiate does before
 * returning.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour
{
    public Transform targetGoal = null;

    public float speedVertical = 1f;
    public float distanceVertical = 10f;
    private bool verticalDirection = false;
    private float targetUpPosition;
    private float targetDownPosition;

    /// <summary>
    /// The first child, which carries the bobbing and spinning motion.
    /// </summary>
    private Transform m_transformTaget;
    private Transform m_transform;
    private MeshRenderer m_meshRenderer;


    public float height = 2.4f;

    public Vector3 deltaRotate;

    /// <summary>
    /// Any deactivation destroys the arrow, so it cannot be hidden and reused.
    /// </summary>
    private void OnDisable()
    {
        Destroy(gameObject);
    }

    private void Awake()
    {
        m_transformTaget = transform.GetChild(0);
        m_transform = transform;
        m_meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    /// <summary>
    /// The bounds are set again here from the child's unchanged local height, so they match the
    /// ones UpdateNewArrowPosition computed.
    /// </summary>
    private void Start()
    {
        Vector3 currentiOS = m_transformTaget.localPosition;

        targetUpPosition = currentiOS.y + distanceVertical;
        targetDownPosition = currentiOS.y - distanceVertical;
    }
    private void Update()
    {
        if(!targetGoal)
        {
            Destroy(gameObject);
            return;
        }

        // The arrow stays alive but is hidden while its target is inactive in the hierarchy.
        m_meshRenderer.enabled = targetGoal.gameObject.activeInHierarchy;

        if(!m_meshRenderer.enabled)
        {
            return;
        }

        m_transform.position = targetGoal.position + Vector3.up * height;

        if(verticalDirection)
        {
            Vector3 currentiOS = m_transformTaget.localPosition;
            // With distanceVertical 10 and speedVertical 1 from a local y of 0, the child sweeps
            // from -10 to 10 in 20 seconds.
            currentiOS.y = Mathf.MoveTowards(currentiOS.y, targetUpPosition, Time.deltaTime * speedVertical);

            m_transformTaget.localPosition = currentiOS;

            if (currentiOS.y >=  targetUpPosition)
            {
                verticalDirection = false;
            }

            m_transformTaget.Rotate(deltaRotate * Time.deltaTime);

        }
        else
        {
            Vector3 currentiOS = m_transformTaget.localPosition;

            currentiOS.y = Mathf.MoveTowards(currentiOS.y, targetDownPosition, Time.deltaTime * speedVertical);

            m_transformTaget.localPosition = currentiOS;

            if (currentiOS.y <= targetDownPosition)
            {
                verticalDirection = true;
            }

            m_transformTaget.Rotate(-deltaRotate * Time.deltaTime);
        }
    }

    /// <summary>
    /// Bounds come from the child's current local height plus or minus distanceVertical.
    /// </summary>
    public void UpdateNewArrowPosition(Transform target , float height)
    {
        this.height = height;

        targetGoal = target;

        Vector3 currentiOS = m_transformTaget.localPosition;

        targetUpPosition = currentiOS.y + distanceVertical;
        targetDownPosition = currentiOS.y - distanceVertical;
    }
}
