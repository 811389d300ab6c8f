/*
 * Editor tool, run from the component's context menu, that generates traffic waypoints on a road
 * mesh and car and pedestrian spawn points on a sidewalk mesh. PlaceSpawnPoints hides existing
 * layer-16 objects, places and thins sidewalk spawn points, then places road waypoints and runs
 * mark, link and reduce passes over them before re-enabling the hidden objects. Each pass finds
 * the generated points through layer-16 raycasts and overlap spheres, so the colliders must stay
 * until the last pass, and the order of passes matters. ClearWaypoints destroys everything the
 * lists recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaypointPlacer : MonoBehaviour
{
    [SerializeField] private GameObject _trafficWayPointPrefab;
    [SerializeField] private GameObject _carSpawnPlacePrefab;
    [SerializeField] private GameObject _footpassangerSpawnPlacePrefab;
    [SerializeField] private GameObject _waypointsContainer;
    [SerializeField] private GameObject _carPlacesContainer;
    [SerializeField] private GameObject _footpassangerSpawnPointsContainer;
    [SerializeField] private GameObject _roads;
    [SerializeField] private GameObject _sideWalks;
    private Mesh _roadsMesh;
    private Mesh _sidewalksMesh;
    /// <summary>
    /// World-space triangles rebuilt from the road and sidewalk meshes on every run.
    /// </summary>
    private Triangle[] _meshTriangles;
    private Triangle[] _sidewalksMeshTriangles;
    /// <summary>
    /// These lists are private and not marked for serialization, so they hold only the objects
    /// created since the component was last loaded.
    /// </summary>
    private List<GameObject> _waypointList = new List<GameObject>();
    private List<GameObject> _carSpawnPlacesList = new List<GameObject>();
    private List<GameObject> _footpassangersSpawnPointsList = new List<GameObject>();
    [SerializeField] private int _waypointsReductionScale = 6;
    /// <summary>
    /// With the default 14.6, a road triangle qualifies for waypoints when its shortest side is
    /// over 13.6.
    /// </summary>
    [SerializeField] private float _roadWidth = 14.6f; //ширина полос дороги (учитывается только от одного края дорог и до авторазмотки)
    [SerializeField] private float _roadLength = 20; //длина одного сегмента трассы из которых она состоит (ставится впритык руг к другу) 
    [SerializeField] private float _footpassangerSpawnPointsReductionScale = 20;
    [SerializeField] private float _carPlacesReductionScale = 40;

    [ContextMenu("PlaceSpawnPoints")]
    private void PlaceSpawnPoints()
    {
        Collider[] tempCollidersMassiveContainer;
        List<GameObject> tempColliderList;
        // FindObjectsOfType returns only active objects; the layer-16 ones found are hidden so the
        // layer-16 queries below don't hit them, and they are shown again at the end.
        tempCollidersMassiveContainer = (Collider[]) FindObjectsOfType(typeof(Collider));
        tempColliderList = new List<GameObject>();
        foreach (Collider collider in tempCollidersMassiveContainer) {
            if (collider.gameObject.layer == 16)
                tempColliderList.Add(collider.gameObject);
        }
        SetActiveGameObjects(tempColliderList, false);
        // Spawn points are placed before waypoints so the reduction spheres in
        // ReduceSpawnPoinCount, which destroy any layer-16 object they touch, can't remove
        // waypoints.
        PlaceFootPassangerAndCarSpawnPoints();
        PlaceWaypoints();
        // These counts cover every active object in the scene with the component, not only the
        // ones made in this run.
        Debug.Log($"The number of footpassangerSpawnPoints is {FindObjectsOfType<Peshehod_mark>().Length}");
        Debug.Log($"The number of carSpawnPlaces is {FindObjectsOfType<CarSpawnPlace>().Length}");
        Debug.Log($"The number of waypoints is {FindObjectsOfType<CarWayPoint>().Length}");
        // After counting, the CarSpawnPlace component is stripped from each remaining car place;
        // destroyed entries are skipped by the null check.
        foreach(GameObject carPlace in _carSpawnPlacesList) {
            if (carPlace != null)
                DestroyImmediate(carPlace.GetComponent<CarSpawnPlace>());
        }
        SetActiveGameObjects(tempColliderList, true);
    }

    private void SetActiveGameObjects(List<GameObject> listToActivate, bool activate)
    {
        foreach(var gameObject in listToActivate) {
            gameObject.SetActive(activate);
        }
    }

    private void PlaceWaypoints()
    {
        _roadsMesh = _roads.GetComponent<MeshFilter>().sharedMesh;
        // Each triangle uses three consecutive entries of the index array, so a mesh with 300
        // indices gives 100 triangles.
        _meshTriangles = new Triangle[_roadsMesh.triangles.Length / 3];
        //Проход, заполняющий каждый выделенный треугольник тремя верщинами (Vector3)
        for (int i = 0; i < _roadsMesh.triangles.Length / 3; i++) {
            // TransformVector applies rotation and scale but not translation, so the object's
            // position is added to get a world point.
            _meshTriangles[i] = new Triangle(_roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3 + 1]]) + _roads.transform.position,
                _roads.transform.TransformVector(_roadsMesh.vertices[_roadsMesh.triangles[i * 3 + 2]]) + _roads.transform.position);
        }

        _waypointList = new List<GameObject>();
        // Only triangles whose shortest side is over _roadWidth - 1 and whose longest side is over
        // _roadLength + 1 are used; with the defaults that is over 13.6 and over 21.
        foreach (var triangle in _meshTriangles) {  //Проход по треугольникам трассы: на минимальной стороне подходящего треугольника
                                                    //создается 2 точки как
                                                    //_minSide.firstPoint + (_minSide.secondPoint - _minSide.firstPoint)*0.8f/3 и _minSide.firstPoint + (_minSide.secondPoint - _minSide.firstPoint)*2.2f/3
            if (triangle.MinSide.sideLength > _roadWidth-1 && triangle.MaxSide.sideLength > _roadLength+1) {
                // With a 14.6-long short side the two points lie 3.89 and 10.71 from its first
                // end. The downward ray from 50 above, over 100 units on layer 16, skips a point
                // where one already exists, such as on an edge shared by two triangles.
                if (!Physics.Raycast(triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 0.8f / 3 + Vector3.up * 50, Vector3.down, 100, 1 << 16)) {
                    // Lifting by half the prefab's x scale sets the point on the surface instead
                    // of halfway into it.
                    GameObject tempWaypoint = (GameObject)Instantiate(_trafficWayPointPrefab, triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 0.8f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x, Quaternion.identity);
                    tempWaypoint.transform.SetParent(_waypointsContainer.transform);
                    tempWaypoint.name = $"trafficWayPoint{tempWaypoint.transform.localPosition}";
                    _waypointList.Add(tempWaypoint);
                }
                if (!Physics.Raycast(triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 2.2f / 3 + Vector3.up * 50, Vector3.down, 100, 1 << 16)) {
                    GameObject tempWaypoint = (GameObject)Instantiate(_trafficWayPointPrefab, triangle.MinSide.firstPoint + (triangle.MinSide.secondPoint - triangle.MinSide.firstPoint) * 2.2f / 3 + 0.5f * Vector3.up * _trafficWayPointPrefab.transform.lossyScale.x, Quaternion.identity);
                    tempWaypoint.transform.SetParent(_waypointsContainer.transform);
                    tempWaypoint.name = $"trafficWayPoint{tempWaypoint.transform.localPosition}";
                    _waypointList.Add(tempWaypoint);
                }
            }
        }
        // Linking reads the marks and reduction reads the links, and all three use the colliders,
        // so colliders are removed only after the last reduction pass.
        MarkWaypoints();
        LinkWaypoints();
        for(int i = 0;i < _waypointsReductionScale;i++)
            ReductWayPoints();
        RemoveColliders(_waypointList);
    }

    private void MarkWaypoints()
    {
        foreach (var waypoint in _waypointList) { //Проход по списку путевых точек, обнаруживающий ближайшие к каждой из них объекты точек и определяющий метки для каждой из обнаруженных путевых точек 
            // With defaults the radius is 6.81 minus half the prefab scale. A count of exactly 2
            // means the waypoint's own collider plus one partner across the road.
            Collider[] tempColliders = Physics.OverlapSphere(waypoint.transform.position, _roadWidth * 1.4f/3 - (_trafficWayPointPrefab.transform.lossyScale.x)/2, 1 << 16); //_roadWidth*1.4f/3 = дистане между сторонами трассы/(количество полос (два вверх и два вниз)) -(ширина коллайдера точки)/2
            if (tempColliders.Length == 2) {
                GameObject tempOtherWaypoint = waypoint.Equals(tempColliders[0].gameObject) ? tempColliders[1].gameObject : tempColliders[0].gameObject;
                // The higher-z point is marked upper and the other down; if the x values differ
                // instead, the higher-x point is right and the other left. When both differ, the
                // z-based marks win because the first mark is kept.
                if (waypoint.transform.position.z - tempOtherWaypoint.transform.position.z > 0.01f) { //0.01 - допустимая погрешность координат маркируемых друг с другом точек
                    MarkWaypoint(waypoint, CarWayPoint.Mark.upper);
                    MarkWaypoint(tempOtherWaypoint, CarWayPoint.Mark.down);
                }
                if (waypoint.transform.position.x - tempOtherWaypoint.transform.position.x > 0.01f) { //0.01 - допустимая погрешность координат маркируемых друг с другом точек
                    MarkWaypoint(waypoint, CarWayPoint.Mark.right);
                    MarkWaypoint(tempOtherWaypoint, CarWayPoint.Mark.left);
                }
            }
            else {
                // A waypoint with any other count keeps Mark.none, and LinkWaypoints has no case
                // for it, so it gets no links.
                Debug.Log($"false, {tempColliders.Length} nearest colliders in position {waypoint.transform.localPosition}");
            }
        }
    }

    private void MarkWaypoint(GameObject waypoint, CarWayPoint.Mark mark, bool rewriteMarks = false)
    { //Метод для маркировки единичной путевой точки
        // A mark is written only over Mark.none unless rewriteMarks is true, so the first mark
        // assigned wins.
        if(waypoint.GetComponent<CarWayPoint>().mark == CarWayPoint.Mark.none || rewriteMarks == true) {
            waypoint.GetComponent<CarWayPoint>().mark = mark;
        }
    }

    private void LinkWaypoints()
    {
        foreach(var waypoint in _waypointList) { //Проход по списку путевых точек на их линковку
            // Every ray reaches 1.5 road lengths, 30 units with defaults, and links to the first
            // layer-16 collider hit. Each mark casts two diagonals and one straight ray; the
            // opposite straight ray is tried only when the straight one misses and no link was
            // made yet.
            switch (waypoint.GetComponent<CarWayPoint>().mark) { //Линковка производится лучами Physics.Raycast, генерирующими объекты попадания RaycastHit hitRaycast, из которых вычленяется коллайдер, определяющий найденную путевую точку
                // Upper points link toward -x, with back as the fallback.
                case CarWayPoint.Mark.upper:
                    RaycastHit hitRaycast;
                    hitRaycast = new RaycastHit();
                    Physics.Raycast(waypoint.transform.position, new Vector3(-1, 0, 1), out hitRaycast, _roadLength*6/4, 1 << 16);
                    Collider tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, new Vector3(-1f, 0f, -1f), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, Vector3.left, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    else if (waypoint.GetComponent<CarWayPoint>().list_otm.Count == 0) {
                        Physics.Raycast(waypoint.transform.position, Vector3.back, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                        tempCollider = hitRaycast.collider;
                        if (tempCollider != null) {
                            LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                        }
                    }
                    break;
                // Down points link toward +x, with forward as the fallback.
                case CarWayPoint.Mark.down:
                    hitRaycast = new RaycastHit();
                    Physics.Raycast(waypoint.transform.position, new Vector3(1, 0, 1), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, new Vector3(1f, 0f, -1f), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, Vector3.right, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    else if (waypoint.GetComponent<CarWayPoint>().list_otm.Count == 0) {
                        Physics.Raycast(waypoint.transform.position, Vector3.forward, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                        tempCollider = hitRaycast.collider;
                        if (tempCollider != null) {
                            LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                        }
                    }
                    break;
                // Left points link toward -z, with right as the fallback.
                case CarWayPoint.Mark.left:
                    hitRaycast = new RaycastHit();
                    Physics.Raycast(waypoint.transform.position, new Vector3(-1, 0, -1), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, new Vector3(1f, 0f, -1f), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, Vector3.back, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    } else if (waypoint.GetComponent<CarWayPoint>().list_otm.Count == 0) {
                        Physics.Raycast(waypoint.transform.position, Vector3.right, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                        tempCollider = hitRaycast.collider;
                        if (tempCollider != null) {
                            LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                        }
                    }
                    break;
                // Right points link toward +z, with left as the fallback.
                case CarWayPoint.Mark.right:
                    hitRaycast = new RaycastHit();
                    Physics.Raycast(waypoint.transform.position, new Vector3(-1, 0, 1), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, new Vector3(1f, 0f, 1f), out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    }
                    Physics.Raycast(waypoint.transform.position, Vector3.forward, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                    tempCollider = hitRaycast.collider;
                    if (tempCollider != null) {
                        LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                    } else if (waypoint.GetComponent<CarWayPoint>().list_otm.Count == 0) {
                        Physics.Raycast(waypoint.transform.position, Vector3.left, out hitRaycast, _roadLength * 6 / 4, 1 << 16);
                        tempCollider = hitRaycast.collider;
                        if (tempCollider != null) {
                            LinkTwoWaypoints(waypoint, tempCollider.gameObject);
                        }
                    }
                    break;
            }
        }
    }

    private void RemoveColliders(List<GameObject> toRemove)
    {
        foreach (var gameObject in toRemove) { //Проход по списку путевых точек на удаления коллайдеров
            if(gameObject != null)
                DestroyImmediate(gameObject.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Links are one-way from 'form' to 'to'; a repeated call adds nothing, and the backward entry
    /// is added only when the forward one is new.
    /// </summary>
    private void LinkTwoWaypoints(GameObject form, GameObject to)
    { //Линковка двух путевых точек: точка 'to' добавляется в list_otm точки 'form', а 'form' - в _previousWaypoints точки 'to'
        if (!form.GetComponent<CarWayPoint>().list_otm.Contains(to.GetComponent<CarWayPoint>())) {
            form.GetComponent<CarWayPoint>().list_otm.Add(to.GetComponent<CarWayPoint>());
            if (!to.GetComponent<CarWayPoint>()._previousWaypoints.Contains(form.GetComponent<CarWayPoint>())) {
                to.GetComponent<CarWayPoint>()._previousWaypoints.Add(form.GetComponent<CarWayPoint>());
            }
        }
    }

    private void ReductWayPoints()
    {
        // Entries destroyed by an earlier pass compare equal to null in Unity, so the null check
        // skips them.
        for(int i = 0;i < _waypointList.Count; i++) { //Проход по списку путевых точек на их уменьшение и перенаправление
            if (_waypointList[i] != null) {
                var waypoint = _waypointList[i].GetComponent<CarWayPoint>();
                // A point is removed only if it has one predecessor and one successor on a
                // straight line. Example: points at z 0, 20 and 40, all with x 5, give x
                // differences below 0.1, so the middle point is bypassed and the first links to
                // the third.
                if (waypoint.list_otm.Count == 1 && waypoint._previousWaypoints.Count == 1) {
                    if (Mathf.Abs(waypoint.transform.position.x - waypoint.list_otm[0].transform.position.x) < 0.1f &&
                        Mathf.Abs(waypoint.transform.position.x - waypoint._previousWaypoints[0].transform.position.x) < 0.1f) { //0.1f Допустимая погрешность координат
                        waypoint._previousWaypoints[0].list_otm.Remove(waypoint);
                        waypoint._previousWaypoints[0].list_otm.Add(waypoint.list_otm[0]);
                        waypoint.list_otm[0]._previousWaypoints.Remove(waypoint);
                        waypoint.list_otm[0]._previousWaypoints.Add(waypoint._previousWaypoints[0]);
                        DestroyImmediate(waypoint.gameObject);
                        // The continue stops the z test from running on the object just destroyed.
                        continue;
                    }
                    if (Mathf.Abs(waypoint.transform.position.z - waypoint.list_otm[0].transform.position.z) < 0.1f &&
                        Mathf.Abs(waypoint.transform.position.z - waypoint._previousWaypoints[0].transform.position.z) < 0.1f) { //0.1f Допустимая погрешность координат
                        waypoint._previousWaypoints[0].list_otm.Remove(waypoint);
                        waypoint._previousWaypoints[0].list_otm.Add(waypoint.list_otm[0]);
                        waypoint.list_otm[0]._previousWaypoints.Remove(waypoint);
                        waypoint.list_otm[0]._previousWaypoints.Add(waypoint._previousWaypoints[0]);
                        DestroyImmediate(waypoint.gameObject);
                    }
                }
            }
        }
    }

    private void RefreshWayPoints()
    {

    }

    private void PlaceFootPassangerAndCarSpawnPoints()
    {
        _sidewalksMesh = _sideWalks.GetComponent<MeshFilter>().sharedMesh;
        // Same triangle build as the road mesh, with the sidewalk object's transform.
        _sidewalksMeshTriangles = new Triangle[_sidewalksMesh.triangles.Length / 3];
        //Проход, заполняющий каждый выделенный треугольник тремя верщинами (Vector3)
        for (int i = 0; i < _sidewalksMesh.triangles.Length / 3; i++) {
            _sidewalksMeshTriangles[i] = new Triangle(_sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3 + 1]]) + _sideWalks.transform.position,
                _sideWalks.transform.TransformVector(_sidewalksMesh.vertices[_sidewalksMesh.triangles[i * 3 + 2]]) + _sideWalks.transform.position);
        }
        _carSpawnPlacesList = new List<GameObject>();
        _footpassangersSpawnPointsList = new List<GameObject>();
        //Проход по треугольникам тротуаров на поиске максимальной их стороны
        //По середине такой стороны создается точка спавна
        foreach (var triangle in _sidewalksMeshTriangles) {
            // The midpoint of a longest side between 14 and 23 gets a pedestrian point, and one
            // over 23 gets a car point; a side of exactly 23, or of 14 or less, gets neither. The
            // ray from 1000 above over 999.99 units hits every layer, so anything above the
            // midpoint blocks placement.
            if (triangle.MaxSide.sideLength > (14) && triangle.MaxSide.sideLength < (23) &&
                !Physics.Raycast(triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + Vector3.up * 1000, Vector3.down, 999.99f)) {
                GameObject tempFootPassegrSpawnPoint = (GameObject)Instantiate(_footpassangerSpawnPlacePrefab, triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _footpassangerSpawnPlacePrefab.transform.lossyScale.x, Quaternion.identity);
                tempFootPassegrSpawnPoint.transform.SetParent(_footpassangerSpawnPointsContainer.transform);
                tempFootPassegrSpawnPoint.name = $"footpassangerSpawnPoint{tempFootPassegrSpawnPoint.transform.localPosition}";
                _footpassangersSpawnPointsList.Add(tempFootPassegrSpawnPoint);
            }
            if (triangle.MaxSide.sideLength > (23) &&
                !Physics.Raycast(triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + Vector3.up * 1000, Vector3.down, 999.99f)) {
                GameObject tempCarSpawnPoint = (GameObject)Instantiate(_carSpawnPlacePrefab, triangle.MaxSide.firstPoint + (triangle.MaxSide.secondPoint - triangle.MaxSide.firstPoint) * 0.5f + 0.5f * Vector3.up * _footpassangerSpawnPlacePrefab.transform.lossyScale.y, Quaternion.identity);
                tempCarSpawnPoint.transform.SetParent(_carPlacesContainer.transform);
                tempCarSpawnPoint.name = $"carSpawnPoint{tempCarSpawnPoint.transform.localPosition}";
                _carSpawnPlacesList.Add(tempCarSpawnPoint);
            }
        }

        // Pedestrian points are hidden while car points are thinned so the 40-unit spheres don't
        // destroy them; car colliders are removed before the pedestrian pass so those spheres
        // don't touch car places.
        SetActiveGameObjects(_footpassangersSpawnPointsList, false);
        _carSpawnPlacesList = ReduceSpawnPoinCount(_carSpawnPlacesList, _carPlacesReductionScale);
        RemoveColliders(_carSpawnPlacesList);
        SetActiveGameObjects(_footpassangersSpawnPointsList, true);
        _footpassangersSpawnPointsList = ReduceSpawnPoinCount(_footpassangersSpawnPointsList, _footpassangerSpawnPointsReductionScale);
        RemoveColliders(_footpassangersSpawnPointsList);
    }

    private List<GameObject> ReduceSpawnPoinCount(List<GameObject> initialSpawnPointList, float reduceRadius) //в качестве 'reduceRadius' необходимо перадетс удвоенный радиус уменьшения
    {
        //Метод на подобии волночетного метода уменьшения путевых точек полосы дороги, кроме того что он убирает от
        //каждой начальной точки соседние, чтобы центрировать их подальше точек спавна
        List<GameObject> reductedSpawnPointList = new List<GameObject>();
        // Points are kept in list order: each surviving point destroys every other layer-16 object
        // within the radius. Two car points 30 apart with radius 40 leave only the earlier one,
        // and the destroyed one is skipped later by the null check.
        for (int i = 0; i < initialSpawnPointList.Count; i++) { //Проход по списку точек спавна на их уменьшение
            if (initialSpawnPointList[i] != null) {
                Collider[] tempColliders = Physics.OverlapSphere(initialSpawnPointList[i].transform.position, reduceRadius, 1 << 16);
                foreach (var collider in tempColliders) {
                    if (!collider.Equals(initialSpawnPointList[i].GetComponent<Collider>())) {
                        DestroyImmediate(collider.gameObject);
                    }
                }
                // The kept point itself is never destroyed here, since its own collider is
                // excluded.
                reductedSpawnPointList.Add(initialSpawnPointList[i]);
            }
        }
        return reductedSpawnPointList;
    }

    [ContextMenu("ClearWaypoints")]
    private void ClearWaypoints() //Метод, очищающий карту сцены от всех созданных точек
    {
        // Only objects recorded in the three lists are destroyed; entries already destroyed are
        // skipped.
        foreach (GameObject gameObject in _waypointList) {
            if(gameObject != null)
                DestroyImmediate(gameObject);
        }
        foreach (GameObject gameObject in _carSpawnPlacesList) {
            if(gameObject != null)
                DestroyImmediate(gameObject);
        }
        foreach (GameObject gameObject in _footpassangersSpawnPointsList) {
            if (gameObject != null)
                DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Holds a triangle's three world-space vertices, its three sides and the shortest and longest
    /// of them.
    /// </summary>
    class Triangle
    { //Класс, описывающий каждый треугольник
        private Side _minSide;
        private Side _maxSide;
        public Vector3[] verticies = new Vector3[3];
        private Side[] _sides = new Side[3];

        public Side MinSide
        {
            get {
                return _minSide;
            }
        }
        public Side MaxSide
        {
            get {
                return _maxSide;
            }
        }

        public Triangle(Vector3 a, Vector3 b, Vector3 c)
        {
            verticies = new Vector3[] { a, b, c }; //массив содержит вершины треугольника
            // Sides run a to b, b to c and c to a, covering every edge once.
            _sides[0] = new Side(a, b);
            _sides[1] = new Side(b, c);
            _sides[2] = new Side(c, a);
            _minSide = FindMinSide(_sides);
            _maxSide = FindMaxSide(_sides);
        }

        /// <summary>
        /// The strict comparison keeps the earliest of equal sides: sides 10, 10 and 14 give
        /// sides[0] as the minimum.
        /// </summary>
        private Side FindMinSide(params Side[] sides)
        {
            Side minSide = sides[0];
            foreach(var tempSide in sides) {
                if (tempSide < minSide) {
                    minSide = tempSide;
                }
            }
            return minSide;
        }

        /// <summary>
        /// Ties resolve the same way, so sides 14, 10 and 14 give sides[0] as the maximum.
        /// </summary>
        private Side FindMaxSide(params Side[] sides)
        {
            Side maxSide = sides[0];
            foreach (var tempSide in sides) {
                if (tempSide > maxSide) {
                    maxSide = tempSide;
                }
            }
            return maxSide;
        }

        /// <summary>
        /// An edge between two points and its length, stored once at construction.
        /// </summary>
        public class Side
        { //Класс, описывающий каждую сторну каждого треугольника
            public float sideLength;
            public Vector3 firstPoint = Vector3.zero;
            public Vector3 secondPoint = Vector3.zero;
            public Side(Vector3 firstPoint, Vector3 secondPoint)
            {
                this.firstPoint = firstPoint;
                this.secondPoint = secondPoint;
                this.sideLength = (firstPoint - secondPoint).magnitude;
            }
            /// <summary>
            /// Sides compare only by length, so sides of equal length count as neither smaller nor
            /// larger.
            /// </summary>
            public static bool operator <(Side side1, Side side2)
            {
                return side1.sideLength < side2.sideLength ? true : false;
            }
            public static bool operator >(Side side1, Side side2)
            {
                return side1.sideLength > side2.sideLength ? true : false;
            }
        }
    }
}
