/*
 * Keeps pedestrian NPCs spawning around the main camera. StartGenerate runs the SpawnObjects loop.
 * Each pass first prunes spawnedObjects of destroyed or distant entries, then makes a batch of
 * spawn attempts. GetSpawnPoint places a temporary marker near a nav mesh edge ahead of the
 * camera, and CheckSpaceIsFree rejects it near cars or characters. SpawnNewObject picks a
 * criminal, cop or passerby by one roll, and Align drops the result onto the ground.
 * AddExternalNPC adds outside NPCs to the same list, so the cleanup covers them too.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;

/** Создает пешеходов-нпс */
public class FootPassangersGenerator : MonoBehaviour
{
    public static FootPassangersGenerator Instance = null;
    public bool enableOnStart;
    private List<Transform> spawnPoints = new List<Transform>();

    /** Спавненные NPC */
    List<Transform> spawnedObjects = new List<Transform>();

    /** Количество NPC */
    public int limit = 6;

     /** Расстояние где будет стратить появловятсья NPC от игрока */
    public float spawnDistance = 100f;

    /** Расстояние где NPC будут Удаляться от игрока */
    public float destroyDistance = 120f;

     /** Интервал между спавнами NPC */
    float spawnInterval = 0.5f;

    [SerializeField]
    int _areaMask = 8;

    /// <summary>
    /// GetSpawnPoint places the marker at point1 plus point2 times this value, so a negative value
    /// moves it against point2.
    /// </summary>
    [SerializeField]
    float _distFromAreaEdge = -2.0f;

    [SerializeField]
    float _criminalLevel = 0.4f;
    public float CriminalLevel
    {
        get { return _criminalLevel; }
        set { _criminalLevel = value; }
    }

    [SerializeField]
    float _copsLevel = 0.2f;

    List<Transform> pointsToSpawn = new List<Transform>();

    Coroutine spawnRoutine;

    /// <summary>
    /// Removes renderers from the generator and its children, then starts spawning if enableOnStart
    /// is set.
    /// </summary>
    protected virtual void Start()
    {
        Instance = this;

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

            // Limit 6, three entries in CharLife.charlifes and quality level 2 give 6 - 3 - 1 + 2
            // = 4 attempts; zero or less skips spawning for this pass.
            int spawnCount = (limit - CharLife.charlifes.Count - 1) + QualitySettings.GetQualityLevel();

            Camera mainCamera = Camera.main;
            var cameraPosition = mainCamera.transform.position;

            for (int i = 0; i < spawnCount; i++)
            {
                Transform spawnPoint = null;
                if (GetSpawnPoint(mainCamera, spawnDistance, out spawnPoint, cameraPosition))
                {
                    Transform newSpawned = SpawnNewObject(spawnPoint);
                    if (NPCEventMaster.Instance.OnNPCSpawned != null)
                        NPCEventMaster.Instance.OnNPCSpawned(newSpawned.GetComponent<CharLife>());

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
    /// Steps back after each RemoveAt so the element sliding into slot i is not skipped. Entries
    /// already destroyed compare equal to null and are only dropped; those beyond destroyDistance
    /// from the main camera are destroyed and dropped.
    /// </summary>
    private void DestroyFarObjects()
    {
        for (int i = 0; i < spawnedObjects.Count; i++)
        {

            if (spawnedObjects[i] == null)
            {
                spawnedObjects.RemoveAt(i);
                i--;
            }
            else if (Vector3.Distance(spawnedObjects[i].position, Camera.main.transform.position) > destroyDistance)
            {
                if (spawnedObjects[i] != null)
                {
                    Destroy(spawnedObjects[i].gameObject);
                }

                spawnedObjects.RemoveAt(i);
                i--;
            }
        }
    }

    protected virtual Transform SpawnNewObject(Vector3 position, Quaternion rotation)
    {
        Transform selectedObject = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);

        Transform newSpawn = GameObject.Instantiate(selectedObject, position, rotation) as Transform;
        spawnedObjects.Add(newSpawn);


        return newSpawn;
    }

    protected virtual Transform SpawnNewObject(Transform point)
    {
        Transform selectedObject =  null;

        // One roll decides the type, so the cop share equals copsLevel.
        float roll = Random.value;
        // With the defaults 0.4 and 0.2, a roll below 0.4 gives a criminal, 0.4 up to 0.6 a cop
        // and the rest a passerby; if the two levels add up to more than 1, the last branch is
        // never reached.
        if (roll < _criminalLevel)
            selectedObject = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.criminals);
        else if(roll < _criminalLevel + _copsLevel)
            selectedObject = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.cops);
        else
            selectedObject = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);

        Transform newSpawn = GameObject.Instantiate(selectedObject, point.position, point.rotation) as Transform;
        spawnedObjects.Add(newSpawn);


        return newSpawn;
    }

    public void AddExternalNPC(Transform npc)
    {
        spawnedObjects.Add(npc);
    }

    /// <summary>
    /// Builds at most one candidate, a new GameObject placed by the nav mesh edge search around the
    /// point spawnDistance ahead of the main camera, and returns it only if CheckSpaceIsFree
    /// passes. Its destruction after 0.2 seconds is scheduled before any early return, so it goes
    /// away either way.
    /// </summary>
    protected bool GetSpawnPoint(Camera relativeTo, float radius, out Transform spawnPoint, Vector3 cameraPosition)
    {
        pointsToSpawn.Clear();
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

            Transform bigPoint = go.transform;

            pointsToSpawn.Add(bigPoint);
        }

        if (pointsToSpawn.Count > 0)
        {
            spawnPoint = pointsToSpawn[Random.Range(0, pointsToSpawn.Count)];

            if (CheckSpaceIsFree(spawnPoint.position))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// GTAUtility.CheckSpaceIsFree returns true when any listed transform is within the radius, so
    /// a true result here means occupied. The point is accepted only when no car controller and no
    /// character is within 5 units.
    /// </summary>
    protected bool CheckSpaceIsFree(Vector3 targetPoint)
    {
        bool isFree_car = GTAUtility.CheckSpaceIsFree(targetPoint, 5f,RCC_CarControllerV3.listCarControllers);

        if (isFree_car)
        {
            return false;
        }
        bool isFree_char = GTAUtility.CheckSpaceIsFree(targetPoint, 5f, CharLife.charls);

        if (isFree_char)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when the point is off screen, on screen but farther than half of spawnDistance
    /// (compared squared, so 2500 for the default 100), or hidden from the camera by a non-trigger
    /// collider.
    /// </summary>
    protected bool CheckVisibility(Camera cam, Transform point, Vector3 cameraPosition)
    {
        bool inViewport = GTAUtility.TransformInViewport(point, cam);
        if (!inViewport)
            return true;

        bool farFromCamera = (point.position - cameraPosition).sqrMagnitude > spawnDistance * 0.5f * (spawnDistance * 0.5f);

        if (inViewport && farFromCamera)
            return true;

        bool isHitedLine = Physics.Linecast(cameraPosition, point.position, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore);

        if (inViewport && isHitedLine)
            return true;

        return false;
    }

    /// <summary>
    /// Casts down from the object's own position for up to 3 units and, on a hit, reports the hit
    /// point as the new position.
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

    /** Начать спавнить */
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
