/*
 * Runs a kill-the-enemies quest step. It waits until the player comes within
 * _distanceSpawnEnemies, spawns the configured NPCs around itself, and orders them to attack once
 * the player is within _distanceAttake. When none remain, it reports the parent BaseQuest as
 * completed. Update does its work at most once per second, and _enems stays null until SpawnBots
 * runs; OnDestroy removes any survivors after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class KillEnemiesJob : MonoBehaviour
{
    [SerializeField]
    List<EnemyItem> enemies;

    [SerializeField]
    public UnityEvent _OnSpawnAllEnemies;

	[SerializeField]
	public float _distanceAttake = 20f;

    [SerializeField]
    public float _distanceSpawnEnemies = 100f;

    [SerializeField]
    bool ifKillAllFinish = true;

    /// <summary>
    /// Null before spawning; CountEnemes and Update both use that to tell the pre-spawn state
    /// apart.
    /// </summary>
    List<Transform> _enems;
    Transform _player;
    BaseQuest _bq;
    /// <summary>
    /// False until the attack order has gone out, and reset when a player is found again, so a new
    /// player object gets attacked too.
    /// </summary>
    bool _init = false;
    /// <summary>
    /// Time of the last processed tick; with _intrv at 1, the body runs at most once per second.
    /// </summary>
    float _tStamp;
    float _intrv = 1f;
    /// <summary>
    /// True until the spawn distance is reached; while it is set, Update returns early and never
    /// checks attack range or completion.
    /// </summary>
    bool _waitMainCharacters = true;

    /// <summary>
    /// Before spawning, sums the configured counts (items of 3 and 2 give 5). After spawning,
    /// counts tracked enemies that still have a CharLife with health above zero.
    /// </summary>
    public int CountEnemes
    {
        get
        {
            if (_enems != null)
            {
                int count = 0;
                foreach (Transform t in _enems)
                {
                    if (t != null && t.GetComponent<CharLife>())
                    {
                        CharLife lf = t.GetComponent<CharLife>();
                        if (lf.currentHealth > 0)
                            count++;
                    }

                }
               
                return count;
            }
            else
            {
                int count = 0;
                foreach (EnemyItem ei in enemies)
                {
                    count += ei.count;
                }
                return count;
            }
        }
    }

    void Start()
    {
        _bq = GetComponentInParent<BaseQuest>();

        // The player is looked up here and again in Update, since it may not exist yet at Start.
        if (_player == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            _player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        if (GetComponent<IndicateObjOnMap>())
        {
            GetComponent<IndicateObjOnMap>().Color = Color.red;
        }
        else
        {
            var ind = gameObject.AddComponent<IndicateObjOnMap>();
            ind.Color = Color.red;
        }
    }

    void Update()
    {
        if (Time.time < _tStamp + _intrv)
            return;

        _tStamp = Time.time;

        // A newly found player clears _init, so the attack order is sent to it.
        if (_player == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            _player = GameObject.FindGameObjectWithTag("Player").transform;
            _init = false;
        }

        if (_player != null)
        {
            if (_waitMainCharacters)
            {
                // Squared distances avoid a square root; with the default 100, the player must
                // have a sqrMagnitude of at most 10000.
                if ((transform.position - _player.position).sqrMagnitude <= _distanceSpawnEnemies * _distanceSpawnEnemies)
                {
					_waitMainCharacters = false;
					SpawnBots ();
                    // The marker is recoloured and then removed; Destroy takes effect at the end
                    // of the frame.
                    GetComponent<IndicateObjOnMap>().Color = Color.green;
                    Destroy(GetComponent<IndicateObjOnMap>());
                }
                return;
            }
			

            if (!_init)
            {
                if ((transform.position - _player.position).sqrMagnitude < _distanceAttake * _distanceAttake)
                {
                    // Each surviving enemy with an AICharacter is told to attack the player, once
                    // per player.
                    for (int i = 0; i < _enems.Count; i++)
                    {
                        if (_enems[i])
                        {
							if (_enems [i].GetComponent<AICharacter> ()) {
								_enems [i].GetComponent<AICharacter> ().Attack (_player);
							}
                        }
                    }
                    _init = true;
                }
            }
        }

        if (_enems == null)
            return;

        // Drops entries that were destroyed or no longer carry an AICharacter, so only AI enemies
        // count towards completion.
        for (int i = 0; i < _enems.Count; i++)
        {
            if (_enems[i] == null)
                _enems.RemoveAt(i);
            else if (_enems[i].GetComponent<AICharacter>() == null)
                _enems.RemoveAt(i);
        }

		// With ifKillAllFinish off, this component never reports completion.
		if (!ifKillAllFinish)
			return;

        // Completed is called on every tick while the list is empty, not just once.
        if (_enems.Count <= 0)
        {
            _bq.Completed(true);
        }

    }

    void OnDestroy()
    {
        if (_enems != null)
        {
            for (int i = 0; i < _enems.Count; i++)
            {
                // Leftover enemies are destroyed after a 3-second delay rather than at once.
                if (_enems[i] != null)
                    Destroy(_enems[i].gameObject, 3f);
            }
        }
    }

    /// <summary>
    /// For each EnemyItem, creates count NPCs within ±5 units on x and z of this object, using
    /// either a random NPC of npcType or the exact keyName prefab. Each gets a red target arrow and
    /// a red map marker and follows a random point in the same area. The event fires after all are
    /// spawned.
    /// </summary>
    void SpawnBots()
    {
        _enems = new List<Transform>();

        // startIndex only shifts the loop bounds; each item still spawns exactly count NPCs.
        int startIndex = 0;
        foreach (EnemyItem ei in enemies)
        {
            int lenth = ei.count;
            if (ei.isRandom)
            {
                for (int i = startIndex; i < startIndex + lenth; i++)
                {
                    Transform t = Instantiate(NpcAsset.Instance.GetRandomNpc(ei.npcType), transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f), new Quaternion());
					t.gameObject.AddComponent<TargetArrowNPC> ().type = JoinArrow.ColorArrow.RED;
                    t.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
                    if (t.GetComponent<IndicateObjOnMap>())
                    {
                        t.GetComponent<IndicateObjOnMap>().Color = Color.red;
                    }
                    else
                    {
                        var ind = t.gameObject.AddComponent<IndicateObjOnMap>();
                        ind.Color = Color.red;
                    }
                    _enems.Add(t);
                }
                startIndex += lenth;
            }
            else
            {
                for (int i = startIndex; i < startIndex + lenth; i++)
                {
                    Transform t = Instantiate(NpcAsset.Instance.GetExactNpc(ei.keyName), transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f), new Quaternion());
					t.gameObject.AddComponent<TargetArrowNPC> ().type = JoinArrow.ColorArrow.RED;
					t.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * Random.Range(-5f, 5f) + Vector3.right * Random.Range(-5f, 5f));
					if (t.GetComponent<IndicateObjOnMap>())
					{
						t.GetComponent<IndicateObjOnMap>().Color = Color.red;
					}
					else
					{
						var ind = t.gameObject.AddComponent<IndicateObjOnMap>();
						ind.Color = Color.red;
					}
					_enems.Add(t);
                }
                startIndex += lenth;
            }
        }
        _OnSpawnAllEnemies.Invoke();
    }
}
