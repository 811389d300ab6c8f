/*
 * Keeps a pool of health bar objects that follow characters. Every 0.1 seconds it walks
 * CharLife.charlifes and passes each non-null entry, apart from CharParameters_Kostil.inst.clf, to
 * SetTarget_NPS. SetTarget_NPS reuses the bar already tied to that character, takes over a bar
 * whose target is gone or inactive, or instantiates a new bar from goPrefab. Every frame each bar
 * is placed at its target plus an offset, or hidden when its target is destroyed or inactive.
 * Entries are never removed from the list; they are only hidden and reused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class Healthbars : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last Healthbars to wake replaces any earlier one.
    /// </summary>
    public static Healthbars instance;

    /// <summary>
    /// Pairs a target with its bar and caches the GameObjects and the HealthbarA, so Update does
    /// not have to look them up.
    /// </summary>
    class Data
    {
        public Transform trTarget;
        public Transform trHealthBar;
        public GameObject goTarget;
        public GameObject goHealthBar;
        public HealthbarA healthbarA;

        public Data(Transform trTarget, Transform trHealthBar)
        {
            this.trTarget = trTarget;
            this.trHealthBar = trHealthBar;

            goTarget = trTarget.gameObject;
            goHealthBar = trHealthBar.gameObject;

            healthbarA = goHealthBar.GetComponent<HealthbarA>();
        }

        public void UpdatePosition(Vector3 delta)
        {
            // The offset is in world space: a target at (5, 0, 3) with delta (0, 2, 0) puts the
            // bar at (5, 2, 3).
            trHealthBar.position = trTarget.position + delta;
        }
    }

    public GameObject goPrefab;
    [SerializeField] private Vector3 deltaAlive;
    [SerializeField] private Vector3 deltaDead;
    List<Data> listData = new List<Data>();
    float _nextUpdate;
    float _intervalOfHealthbarsUpdate = 0.1f;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // Unity's == null is also true for destroyed objects, so a bar whose character was
            // destroyed is hidden here.
            if (listData[i].trTarget == null)
            {
                if (listData[i].goHealthBar.activeSelf)
                    listData[i].goHealthBar.SetActive(false);
                continue;
            }

            if (!listData[i].goTarget.activeSelf)
            {
                if (listData[i].goHealthBar.activeSelf)
                    listData[i].goHealthBar.SetActive(false);
                continue;
            }

            // Ragdolled characters get deltaDead instead of deltaAlive.
            if (listData[i].goTarget.GetComponent<RagdollHelper>() && listData[i].goTarget.GetComponent<RagdollHelper>().ragdolled)
            {
                listData[i].UpdatePosition(deltaDead);
                continue;
            }

            listData[i].UpdatePosition(deltaAlive);
        }

        // Limits the character scan to one pass every _intervalOfHealthbarsUpdate seconds.
        if (_nextUpdate < Time.time)
        {
            _nextUpdate = Time.time + _intervalOfHealthbarsUpdate;
            for (int i = 0; i < CharLife.charlifes.Count; i++)
            {
                if(CharLife.charlifes[i] && !CharLife.charlifes[i].Equals(CharParameters_Kostil.inst.clf))
                {
                    SetTarget_NPS(CharLife.charlifes[i].transform);
                }
            }
        }
    }

    public void SetTarget_NPS(Transform newNPS)
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].trTarget == newNPS)
            {//note::Указанный NPS уже существует
                if (!listData[i].goHealthBar.activeSelf)
                {
                    // dObj is set before SetActive(true) so that OnEnable subscribes to this
                    // character's health event.
                    listData[i].healthbarA.dObj = newNPS.GetComponent<CharLife>();
                    listData[i].goHealthBar.SetActive(true);
                }
                return;
            }
        }

        for (int i = 0; i < listData.Count; i++)
        {//note::Поиск полки под новую полочку
            // A slot is free when its target is destroyed or inactive. When this is called from
            // Update, the loop above has already hidden that slot's bar, and the bar's OnDisable
            // has already dropped its old subscription before dObj is replaced here.
            if (listData[i].goTarget == null || !listData[i].goTarget.activeSelf)
            {
                listData[i].trTarget = newNPS;
                listData[i].goTarget = newNPS.gameObject;
                listData[i].healthbarA.dObj = newNPS.GetComponent<CharLife>();
                listData[i].goHealthBar.SetActive(true);
                return;
            }
        }
        GameObject go = Instantiate(goPrefab);
        go.transform.SetParent(transform);
        // The new bar's Start runs later and subscribes to this CharLife, even if OnEnable already
        // ran during Instantiate while dObj was still unset.
        go.GetComponent<HealthbarA>().dObj = newNPS.GetComponent<CharLife>();
        go.gameObject.SetActive(true);
        listData.Add(new Data(newNPS, go.transform));
    }
}
