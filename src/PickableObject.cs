/*
 * Keeps a static registry of enabled pickable objects, each with a child pickUpPosition transform
 * and its first child collider for the carrying code. OnEnable reuses a null slot before appending
 * and OnDisable removes the entry. CompareDistanceToPickableObjects scans the registry in list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickableObject : MonoBehaviour
{
    /// <summary>
    /// Objects that are destroyed while still listed leave slots that compare equal to null;
    /// OnEnable refills those slots.
    /// </summary>
    public static List<PickableObject> listOfPickableObjects = new List<PickableObject>();

    [SerializeField]
    private bool _isPivotInCenter;

    private Collider _collider;
    private Transform _positionToPickUp;
    [SerializeField]
    private Vector3 _offset = new Vector3(0f, -0.1f, 0f);

    public Vector3 Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }
    public Collider MainCollider
    {
        get { return _collider; }
    }
    public Transform PositionToPickUp
    {
        get { return _positionToPickUp; }
    }

    public bool IsPivotInCenter
    {
        get { return _isPivotInCenter; }
        set { _isPivotInCenter = value; }
    }

    /// <summary>
    /// Returns the first listed object whose pivot, or first child collider's bounds center when
    /// the pivot is off-center, lies strictly inside radiuse. Squared distances are compared, so a
    /// radiuse of 2 is tested against 4. Returns null when no object matches.
    /// </summary>
    public static Transform CompareDistanceToPickableObjects(Vector3 point, float radiuse)
    {
        int listSize = listOfPickableObjects.Count;
        for (int i = 0; i < listSize; i++)
        {
            if (listOfPickableObjects[i] != null)
            {
                if (listOfPickableObjects[i].IsPivotInCenter)
                {
                    if ((point - listOfPickableObjects[i].transform.position).sqrMagnitude < radiuse * radiuse)
                    {
                        return listOfPickableObjects[i].transform;
                    }
                }
                else
                {
                    Vector3 vector = point - listOfPickableObjects[i].gameObject.GetComponentInChildren<Collider>().bounds.center;
                    if (vector.sqrMagnitude < radiuse * radiuse)
                    {
                        return listOfPickableObjects[i].transform;
                    }
                }
            }
        }
        return null;
    }

    void Awake()
    {
        // Created in Awake at the world origin and parented so it moves with the object.
        // FindPointToMove repositions it later.
        GameObject newPosition = new GameObject("pickUpPosition");
        _positionToPickUp = newPosition.transform;
        _positionToPickUp.SetParent(transform);
        _collider = GetComponentInChildren<Collider>();
    }

    void OnDisable()
    {
        if (listOfPickableObjects.Contains(GetComponent<PickableObject>()))
        {
            listOfPickableObjects.Remove(GetComponent<PickableObject>());
        }
    }

    void OnEnable()
    {
        if (!listOfPickableObjects.Contains(GetComponent<PickableObject>()))
        {
            bool ifDestroy = false;
            for (int i = 0; i < listOfPickableObjects.Count; i++)
            {
                // A destroyed object equals null under Unity's comparison, so its slot is taken
                // over.
                if (listOfPickableObjects[i] == null)
                {
                    listOfPickableObjects[i] = GetComponent<PickableObject>();
                    ifDestroy = true;
                    break;
                }
            }
            if (!ifDestroy)
            {
                listOfPickableObjects.Add(GetComponent<PickableObject>());
            }
        }
    }

}
