/*
 * Lays out a visible particle trail from the player to a goal. The child transforms form the path,
 * and the last child is the goal. OnEnable runs once to fill the gaps between consecutive children
 * with jittered copies of the first child, then reorders siblings so the chain stays in path order
 * and hides everything. Update does nothing until the hero comes near _startPoint. After that it
 * shows and emits from children that are close and on camera, and it fires onClosePoint when the
 * hero reaches the last child. _hero is looked up by the Player tag in Start and again whenever
 * the character-changed event fires.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class QuestTrackDown : MonoBehaviour
{
    [SerializeField] private float _radomPositionDelta = 0.2f;

    [SerializeField] private bool _questFinishWithOnPoint = true;

    [SerializeField] private float _visibleDistance = 7f;

    [SerializeField] private float _closePathDistance = 1f;

    [SerializeField] private Transform _startPoint;

    [SerializeField] private bool _fillPath = true;

    [SerializeField] private float _fillPointRange = 0.8f;

    private const string _tagPlayer = "Player";

    private RunningToPath _runningToPath;

    private Transform _hero;

    private bool _isClosePoint;

    private bool _isCloseStartPoint;

    /// <summary>
    /// Invoked at most once per instance, because _isClosePoint is never cleared after being set.
    /// </summary>
    public EventEnterPoint onClosePoint = new EventEnterPoint();

    [Serializable]
    public class EventEnterPoint : UnityEvent<Transform>
    {
    }

    private void Start()
    {
        OnIDChange();
    }

    private void OnEnable()
    {
        // Subscriptions made here are removed in OnDisable, so they stay balanced across enable
        // cycles.
        GTAQuestSystem.OnQuestCompleted += QuestComplete;

        MainCharacter.StaticParams.onCharChanged += OnIDChange;

        if (_fillPath)
        {
            // The first child is the template copied for every filler point.
            var track = transform.GetChild(0);

            var points = new System.Collections.Generic.List<Transform>();

            var newPoints = new System.Collections.Generic.List<GameObject>();

            for (var i = 0; i < (transform.childCount - 1); i++)
            {
                var point1 = transform.GetChild(i);

                var point2 = transform.GetChild(i + 1);

                points.Add(transform.GetChild(i));

                points.Add(transform.GetChild(i + 1));

                // For points 2.0 apart with a range of 0.8, pSize is 2.5, so j runs 0, 1, 2 and
                // places copies at 0, 0.8 and 1.6 along the segment; the j = 0 copy sits on point1
                // apart from jitter.
                var pSize = Vector3.Distance(point2.position, point1.position) / _fillPointRange;
                var pRay = new Ray(point1.position, point2.position - point1.position);

                for (int j = 0; j < pSize; j++)
                {
                    var pVec = pRay.GetPoint(j * _fillPointRange);

                    pVec.x += UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);

                    pVec.y += UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);

                    pVec.z += UnityEngine.Random.Range(-_radomPositionDelta, _radomPositionDelta);

                    // Copies are created unparented, so childCount and the GetChild indices stay
                    // fixed while this loop is still running; they are parented afterwards.
                    var obj = Instantiate(track.gameObject, pVec, track.transform.rotation, null);

                    var particles1 = obj.GetComponent<EllipsoidParticleEmitter>();

                    // Halves the min and max particle size of each copy so fillers look smaller
                    // than the template; the template itself keeps its size.
                    particles1.minSize = particles1.minSize / 2f;

                    var particles2 = obj.GetComponent<EllipsoidParticleEmitter>();

                    particles2.maxSize = particles2.maxSize / 2f;

                    newPoints.Add(obj);

                    points.Add(obj.transform);
                }
            }

            points.Add(transform.GetChild(transform.childCount - 1));

            foreach (var point in newPoints)
            {
                point.transform.SetParent(transform);
            }

            var count = points.Count;

            // Interior children were added twice, once as the end of one segment and once as the
            // start of the next; the later SetSiblingIndex call decides their place. The last
            // child ends up last, which Update treats as the goal.
            for (var i = 0; i < count; i++)
            {
                points[i].SetSiblingIndex(i);
            }

            // Clearing the flag keeps later OnEnable calls from adding more fillers.
            _fillPath = false;
        }

        // Every child, fillers included, starts hidden; Update reveals them.
        DisableAllPoints();
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;

        MainCharacter.StaticParams.onCharChanged -= OnIDChange;
    }

    private void Update()
    {
        if (!_isCloseStartPoint)
        {
            // A squared distance of 1.25 means within about 1.12 units; the start marker is then
            // hidden for good.
            if ((_startPoint.position - _hero.position).sqrMagnitude <= 1.25f)
            {
                _isCloseStartPoint = true;

                _startPoint.gameObject.SetActive(false);
            }

        }

        if (!_isCloseStartPoint)
        {
            return;
        }

        var childCount = transform.childCount;

        for (var i = 0; i < childCount; i++)
        {
            var child = transform.GetChild(i);

            float childSqrDistance = (child.position -_hero.position).sqrMagnitude;

            // Every child, including the template copies, must carry an EllipsoidParticleEmitter,
            // or this throws.
            var particles = child.GetComponent<EllipsoidParticleEmitter>();

            // With the default _visibleDistance of 7, a child counts as near within 49 squared
            // units, and it must also lie inside the main camera's view.
            if ((childSqrDistance <= _visibleDistance * _visibleDistance) && IsVisiblePoint(child))
            {

                var obj = child.gameObject;

                if (IsVisiblePoint(child))
                {
                    if (!obj.activeSelf)
                    {
                        obj.SetActive(true);
                    }

                    if (!particles.emit)
                    {
                        particles.emit = true;
                    }
                }

                // Only the last child is the goal, and it counts only while it is also near and
                // visible and within _closePathDistance (1 unit by default).
                if (!_isClosePoint && i == childCount - 1 && childSqrDistance <= _closePathDistance * _closePathDistance)
                {
                    _isClosePoint = true;
                    onClosePoint.Invoke(child);

                    if (_questFinishWithOnPoint)
                    {
                        // Completes the first BaseQuest found anywhere in the scene, not one tied
                        // to this object.
                        FindObjectOfType<BaseQuest>().Completed(true);
                    }
                }
            }
            else
            {
                var obj = child.gameObject;

                if (obj.activeSelf)
                {
                    // The object stays active and only new emission stops.
                    particles.emit = false;
                }
            }


        }

    }

    private bool IsVisiblePoint(Transform point)
    {
        var viewportPoint = Camera.main.WorldToViewportPoint(point.position);
        // z > 0 means in front of the camera; x and y strictly between 0 and 1 mean inside the
        // viewport, edges excluded.
        if (viewportPoint.z > 0 && viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1)
        {
            return true;
        }
        return false;
    }

    private void OnIDChange()
    {
        // Throws if no object carries the Player tag at this moment.
        _hero = GameObject.FindGameObjectWithTag(_tagPlayer).transform;
    }

    private void QuestComplete(bool result)
    {
        Destroy(_runningToPath);
    }

    private void DisableAllPoints()
    {
        var childCount = transform.childCount;

        for (var i = 0; i < childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
