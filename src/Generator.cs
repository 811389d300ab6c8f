/*
 * Spawns random prefabs around the main camera and pools their instances by prefab index.
 * StartGenerate runs SpawnObjects, which each pass prunes spawnedObjects and then tries to top it
 * up to limit. GetSpawnPoint builds a temporary marker near a nav mesh edge ahead of the camera
 * that must pass CheckVisibility and CheckSpaceIsFree. SpawnNewObject then asks GetObject to reuse
 * an inactive instance or make a new one. SpawnAndHideAllObjects can fill the pool ahead of time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.AI;
using System.Linq;

public class Generator : MonoBehaviour
{
    public Transform[] prefabs;
    public float destroyDistance;
    public bool enableOnStart;
    private List<Transform> spawnPoints = new List<Transform>();
    List<Transform> spawnedObjects = new List<Transform>();
    public int limit = 7;
    public float spawnDistance = 80f;
    float spawnInterval = 0.5f;

    [SerializeField]
    int _areaMask = 8;

    [SerializeField]
    float _distFromAreaEdge = 3.0f;

    Coroutine spawnRoutine;

    /// <summary>
    /// Everything GetObject needs for one request: prefab, pose, and the callbacks that create an
    /// instance and move one to that pose.
    /// </summary>
    public struct DataObject
    {
        public Transform prefab;
        public Vector3 position;
        public Quaternion rotation;
        public DelegateInstanceGameObect functionInstanceGameObect;
        public DelegateResetGameObect functionResetGameObect;
    }

    public delegate Transform DelegateInstanceGameObect(DataObject dataObject);
    public delegate void DelegateResetGameObect(DataObject dataObject, GameObject spawnedGameObject);
    /// <summary>
    /// Maps a prefab index to every instance made from it, active or not; inactive entries are the
    /// ones GetObject hands out again.
    /// </summary>
    public Dictionary<int, List<Transform>> pollObjects = new Dictionary<int, List<Transform>>();

    protected virtual void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
            Destroy(GetComponent<MeshRenderer>());

        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
        spawnPoints.Remove(this.transform);

        foreach (Transform t in spawnPoints)
        {
            if (t.GetComponent<MeshRenderer>() != null)
                Destroy(t.GetComponent<MeshRenderer>());
        }

        if (enableOnStart)
            StartGenerate();
    }

    protected virtual IEnumerator SpawnObjects()
    {
        while (true)
        {
            DestroyFarObjects();

            // Waits one frame before spawning whenever the list is below limit.
            if (spawnedObjects.Count < limit)
                yield return null;

            // With limit 7 and four tracked objects, three attempts are made, each followed by a
            // 0.1 second wait; at or above limit the loop does not run.
            int spawnCount = limit - spawnedObjects.Count;

            for (int i = 0; i < spawnCount; i++)
            {
                Transform spawnPoint = null;
                if (GetSpawnPoint(Camera.main, spawnDistance, out spawnPoint))
                {
                    bool isInstance;
                    Transform newSpawned = SpawnNewObject(spawnPoint, out isInstance);

                    Vector3 adjustedPos = newSpawned.position;
                    if (Align(newSpawned, out adjustedPos))
                        newSpawned.position = adjustedPos;
                }

                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(spawnInterval);
        }
    }

    /// <summary>
    /// Steps back after each RemoveAt so the next element is not skipped. Missing or deactivated
    /// objects only leave this list and stay in the pool for reuse. Objects farther than
    /// spawnDistance from the camera are destroyed, leaving a dead pool entry that
    /// GetNoFirstActiveObject passes over.
    /// </summary>
    private void DestroyFarObjects()
    {
        for (int i = 0; i < spawnedObjects.Count; i++)
        {
            if (spawnedObjects[i] == null || !spawnedObjects[i].gameObject.activeSelf)
            {
                spawnedObjects.RemoveAt(i);
                i--;
            }
            else if (Vector3.Distance(spawnedObjects[i].position, Camera.main.transform.position) > spawnDistance)
            {
                Destroy(spawnedObjects[i].gameObject);

                spawnedObjects.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Reuses the first inactive instance of idObject after resetting its pose. Otherwise it
    /// creates one through functionInstanceGameObect and adds it to the pool list, creating that
    /// list on first use. isInstance is true only when a new instance was made.
    /// </summary>
    public Transform GetObject(int idObject, DataObject dataObject, out bool isInstance)
    {
        isInstance = false;
        if (pollObjects.ContainsKey(idObject))
        {
            List<Transform> listObectts = pollObjects[idObject];
            Transform existObj = GetNoFirstActiveObject(listObectts);

            if (existObj)
            {
                dataObject.functionResetGameObect(dataObject, existObj.gameObject);
                existObj.gameObject.SetActive(true);
                return existObj;
            }

            // Unlike the first-use branch below, a new instance here is not activated by this
            // method, so it keeps the active state Instantiate gives it from the prefab.
            Transform newObject = dataObject.functionInstanceGameObect(dataObject);
            listObectts.Add(newObject);
            dataObject.functionResetGameObect(dataObject, newObject.gameObject);

            isInstance = true;
            return newObject;
        }

        pollObjects[idObject] = new List<Transform>();
        Transform newObject2 = dataObject.functionInstanceGameObect(dataObject);
        pollObjects[idObject].Add(newObject2);

        dataObject.functionResetGameObect(dataObject, newObject2.gameObject);
        newObject2.gameObject.SetActive(true);

        isInstance = true;
        return newObject2;
    }

    /// <summary>
    /// Returns the first entry that still exists and is inactive, or null; destroyed entries are
    /// skipped.
    /// </summary>
    private Transform GetNoFirstActiveObject(List<Transform> listTransform)
    {
        foreach (var item in listTransform)
        {
            if (item && item.gameObject && !item.gameObject.activeSelf)
            {
                return item;
            }
        }

        return null;
    }

    Transform FunctionInstanceGameObect(DataObject dataObject)
    {
        return Instantiate(dataObject.prefab, dataObject.position, dataObject.rotation);
    }

    /// <summary>
    /// Moves a pooled or fresh instance to the requested pose; subclasses can override it to reset
    /// more state.
    /// </summary>
    protected virtual void FunctionResetGameObect(DataObject dataObject, GameObject spawnedGameObject)
    {
        spawnedGameObject.transform.position = dataObject.position;
        spawnedGameObject.transform.rotation = dataObject.rotation;
    }

    /// <summary>
    /// Picks a prefab index uniformly from prefabs, which must be non-empty since an empty array
    /// makes prefabs[0] throw, and records the result in spawnedObjects.
    /// </summary>
    protected virtual Transform SpawnNewObject(Vector3 position, Quaternion rotation, out bool isInstance)
    {
        int idPrefab = Random.Range(0, prefabs.Length);


        DataObject dataObject = new DataObject()
        {
            functionInstanceGameObect = FunctionInstanceGameObect,
            functionResetGameObect = FunctionResetGameObect,

            position = position,
            prefab = prefabs[idPrefab],
            rotation = rotation,
        };



        Transform newSpawn = GetObject(idPrefab, dataObject, out isInstance);
        spawnedObjects.Add(newSpawn);


        return newSpawn;
    }

    protected virtual Transform SpawnNewObject(Transform point, out bool isInstance)
    {
        int idPrefab = Random.Range(0, prefabs.Length);

        DataObject dataObject = new DataObject()
        {
            functionInstanceGameObect = FunctionInstanceGameObect,
            functionResetGameObect = FunctionResetGameObect,

            position = point.position,
            prefab = prefabs[idPrefab],
            rotation = point.rotation,
        };

        Transform newSpawn = GetObject(idPrefab, dataObject, out isInstance);
        spawnedObjects.Add(newSpawn);

        return newSpawn;
    }

    /// <summary>
    /// For each prefab, limit instances are requested while all earlier ones are still active, so
    /// on an empty pool each request creates one (3 prefabs and limit 7 give 21). All of them are
    /// then deactivated together. Keys are indices into the passed array, matching SpawnNewObject's
    /// keys only for the same array in the same order.
    /// </summary>
    public void SpawnAndHideAllObjects(Transform[] prefabs)
    {
        List<GameObject> listObjects = new List<GameObject>();



        bool isInstance = false;

        for (int p = 0; p < prefabs.Length; p++)
        {
            for (int i = 0; i < limit; i++)
            {
                DataObject dataObject = new DataObject()
                {
                    functionInstanceGameObect = FunctionInstanceGameObect,
                    functionResetGameObect = FunctionResetGameObect,

                    position = Vector3.zero,
                    prefab = prefabs[p],
                    rotation = Quaternion.identity,
                };

                Transform newSpawn = GetObject(p, dataObject, out isInstance);
                spawnedObjects.Add(newSpawn);

                listObjects.Add(newSpawn.gameObject);
            }
        }

        foreach (GameObject itemObject in listObjects)
        {
            itemObject.SetActive(false);
        }
    }


    protected virtual Transform SpawnNewObject(Transform point, out int id, out bool isInstance)
    {
        id = Random.Range(0, prefabs.Length);

        DataObject dataObject = new DataObject()
        {
            functionInstanceGameObect = FunctionInstanceGameObect,
            functionResetGameObect = FunctionResetGameObect,

            position = point.position,
            prefab = prefabs[id],
            rotation = point.rotation,
        };

        Transform newSpawn = GetObject(id, dataObject, out isInstance);
        spawnedObjects.Add(newSpawn);

        return newSpawn;
    }

    /// <summary>
    /// Makes at most one marker, scheduled for destruction after 0.2 seconds before any early
    /// return. It must be closer than spawnDistance to the camera, pass CheckVisibility, and pass
    /// CheckSpaceIsFree with a half-size of |_distFromAreaEdge| - 0.5, which is 2.5 with the
    /// default 3.
    /// </summary>
    protected bool GetSpawnPoint(Camera relativeTo, float radius, out Transform spawnPoint)
    {
        List<Transform> possiblePoints = new List<Transform>();
        spawnPoint = null;

        if (Camera.main == null)
        {
            return false;
        }
        else
        {
            Vector3 point1;
            Vector3 point2;

            GameObject go = new GameObject();
            Destroy(go, 0.2f);

            if (StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge(Camera.main.transform.position + Camera.main.transform.forward * spawnDistance, spawnDistance, out point1, out point2, _areaMask))
            {
                go.transform.position = point1 + point2 * _distFromAreaEdge;
                go.transform.right = -point2;
            }
            else
            {
                return false;
            }

            Transform point = go.transform;

            if (Vector3.Distance(relativeTo.transform.position, point.position) < spawnDistance && CheckVisibility(relativeTo, point))
            {
                possiblePoints.Add(point);
            }
        }

        if (possiblePoints.Count > 0)
        {
            spawnPoint = possiblePoints[Random.Range(0, possiblePoints.Count)];

            if (CheckSpaceIsFree(spawnPoint.position, Mathf.Abs(_distFromAreaEdge) - 0.5f))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Samples four corners at (±cubeSize, ±cubeSize), since x and z each take only those two
    /// values. Each corner needs nav mesh within 1.5 units with the first corner's area mask. It
    /// also needs no collider within cubeSize along a level ray from one unit above the point, and
    /// ground below. A zero or negative cubeSize skips the corners and leaves only the sphere test.
    /// </summary>
    protected bool CheckSpaceIsFree(Vector3 point, float cubeSize = 2.5f)
    {
        RaycastHit hit;
        float minGroundDist = float.PositiveInfinity;
        float maxGroundDist = float.NegativeInfinity;
        int worldState = -1;
        NavMeshHit navMeshHit;
        for (float x = -cubeSize; x < cubeSize * 2; x += cubeSize * 2)
        {
            for (float z = -cubeSize; z < cubeSize * 2; z += cubeSize * 2)
            {
                if (NavMesh.SamplePosition(point + new Vector3(x, 0, z), out navMeshHit, 1.5f, NavMesh.AllAreas))
                {
                    if (worldState < 0)
                    {
                        worldState = navMeshHit.mask;
                        Debug.DrawRay(point + Vector3.up, new Vector3(x, 0, z).normalized, Color.green, 1f);
                    }
                    else if (worldState != navMeshHit.mask)
                    {
                        Debug.DrawRay(point + Vector3.up, new Vector3(x, 0, z).normalized, Color.red, 1f);
                        return false;
                    }
                }
                else
                {
                    Debug.DrawRay(point + Vector3.up, new Vector3(x, 0, z).normalized, Color.red, 1f);
                    return false;
                }

                if (Physics.Raycast(point + Vector3.up, new Vector3(x, 0, z).normalized, cubeSize))
                {
                    Debug.DrawRay(point + Vector3.up, new Vector3(x, 0, z).normalized, Color.red, 1f);
                    return false;
                }
                else
                {
                    Debug.DrawRay(point + Vector3.up, new Vector3(x, 0, z).normalized, Color.green, 1f);
                }

                if (Physics.Raycast(point + Vector3.up * 30f + new Vector3(x, 0, z), Vector3.down, out hit))
                {
                    // Ground height relative to the point: the ray starts 30 units up, so a hit
                    // 30.2 units down gives 0.2.
                    float dist = hit.distance - 30f;
                    if (dist > maxGroundDist)
                        maxGroundDist = dist;
                    if (dist < minGroundDist)
                        minGroundDist = dist;

                    Debug.DrawRay(point + Vector3.up * 30f + new Vector3(x, 0, z), Vector3.down, Color.green, 1f);
                }
                else
                {
                    // A corner with no ground makes the spread infinite, so the height test below
                    // fails whatever the other corners found.
                    minGroundDist = float.NegativeInfinity;
                    maxGroundDist = float.PositiveInfinity;
                    Debug.DrawRay(point + Vector3.up * 30f + new Vector3(x, 0, z), Vector3.down, Color.red, 1f);
                }
            }
        }

        // Corners whose ground differs by more than 0.3 units reject the point, for example 0.1
        // and 0.5 below.
        if (maxGroundDist - minGroundDist > 0.3f)
            return false;

        // Any collider within 10 units that has a Rigidbody on itself or its root rejects the
        // point.
        Collider[] colls = Physics.OverlapSphere(point, 10f);

        if (colls.Length == 0)
            return true;

        foreach (var col in colls)
        {
            if (col.GetComponent<Rigidbody>() != null ||
                col.transform.root.GetComponent<Rigidbody>() != null)
                return false;
        }

        return true;
    }

    //Check is any target gameObject passed in cam field of view. You should provide WiWorld camera.
    protected bool CheckVisibility(Camera cam, Transform point)
    {
        // True off screen, or on screen and either farther than half of spawnDistance (40 with the
        // default 80) or hidden behind a non-trigger collider.
        bool inViewport = GTAUtility.TransformInViewport(point, cam);

        return (inViewport && Vector3.Distance(cam.transform.position, point.position) > spawnDistance * 0.5f) || (inViewport && Physics.Linecast(cam.transform.position, point.position, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore)) || (!inViewport);
    }

    /// <summary>
    /// Drops the object onto ground found within 3 units straight below its own position; otherwise
    /// leaves it in place.
    /// </summary>
    protected bool Align(Transform t, out Vector3 newPosition)
    {
        newPosition = t.position;
        RaycastHit hitInfo;

        if (Physics.Raycast(t.position, Vector3.down, out hitInfo, 3f))
        {
            newPosition = hitInfo.point;
            return true;
        }

        return false;
    }

    public virtual void StartGenerate()
    {
        if (spawnRoutine != null)
            StopCoroutine(spawnRoutine);
        spawnRoutine = StartCoroutine(SpawnObjects());
    }

    public virtual void StopGenerate()
    {
        if (spawnRoutine != null)
            StopCoroutine(spawnRoutine);
        spawnRoutine = null;
    }
}
