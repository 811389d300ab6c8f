/*
 * Waits until the player is within 100 units, then spawns the configured enemies around this
 * object and marks them red. Once the player comes within 20 units, it orders them to attack.
 * Update does its work at most once per _intrv seconds. It prunes destroyed enemies and enemies
 * that have lost their AICharacter. When _ifKillAllFinish is set and none are left, it ends the
 * quest item with success. Destroying this object removes the surviving enemies after 3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class EQI_KillEnemy : EventQuestItem {
  [SerializeField]
  private List<EnemyItem> _enemies;
  [SerializeField]
  public UnityEngine.Events.UnityEvent _OnSpawnAllEnemies;

  private List<Transform> _enems;
  [SerializeField]
  private float _spawnRange = 3;
  [SerializeField]
  private bool _ifKillAllFinish = true;
  /// <summary>
  /// Before spawning, this returns the configured total, so items with counts 3 and 2 give 5. After
  /// spawning, it counts only enemies with a CharLife whose health is above zero.
  /// </summary>
  public int CountEnemes {
    get {

      if (_enems != null) {
        int cnt = 0;
        foreach (Transform ee in _enems) {
          if (ee != null) {
            if (ee.GetComponent<CharLife>()) {
              CharLife ch = ee.GetComponent<CharLife>();
              if (ch.currentHealth > 0) {
                cnt += 1;
              }
            }
          }
        }
        return cnt;
      }
      else {
        int cnt = 0;
        foreach (EnemyItem item in _enemies) {
          cnt += item.count;
        }
        return cnt;
      }
    }
  }

  private Transform _player;
  private bool _init;

  private float _tStamp;
  private float _intrv = 1;

  private bool _waitMainCharacters = true;
	// Use this for initialization
	void Start () {
	  if (_player == null && GameObject.FindGameObjectWithTag("Player") != null) {
	    _player = GameObject.FindGameObjectWithTag("Player").transform;
	  }
    // The map marker is red while the enemies are still waiting to spawn.
    if (GetComponent<IndicateObjOnMap>()) {
      GetComponent<IndicateObjOnMap>().Color = Color.red;
    } else {
      gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
    }
	}
	
	// Update is called once per frame
	void Update () {
	  // _tStamp starts at 0, so the first pass runs as soon as Time.time reaches _intrv.
	  if (Time.time < _tStamp + _intrv) {
	    return;
	  }
	  _tStamp = Time.time;
	  if (_player== null && GameObject.FindGameObjectWithTag("Player") != null) {
	    _player = GameObject.FindGameObjectWithTag("Player").transform;
      // Clearing _init makes the attack order go out again to a newly found player.
      _init = false;
	  }

	  if (_player != null) {
	    if (_waitMainCharacters) {
	      // Spawning happens once. The marker is then removed, and the rest of this tick is
	      // skipped.
	      if ((transform.position - _player.position).magnitude <= 100f) {
	        _waitMainCharacters = false;
          SpawnBots();
          GetComponent<IndicateObjOnMap>().Color = Color.green; 
          Destroy(GetComponent<IndicateObjOnMap>());
          return;
        }
	      return;
	    }
	    if (!_init) {
	      // The attack order goes out once, only to spawned enemies that still exist and have an
	      // AICharacter.
	      if (Vector3.Distance(_player.position, transform.position) < 20f) {
	        for (int t = 0; t < _enems.Count; t++) {
	          if (_enems[t]) {
	            if (_enems[t].GetComponent<AICharacter>()) {
	              _enems[t].GetComponent<AICharacter>().Attack(_player);
	            }
	          }
	        }
	        _init = true;
	      }
	    }
    }	  

	  // _enems stays null until SpawnBots runs, so the completion check cannot fire before
	  // spawning.
	  if (_enems == null) {
	    return;
	  }
	  // The list is walked backwards so that RemoveAt does not shift entries that are still
	  // unchecked.
	  for (int t = _enems.Count - 1; t >= 0; t--) {
	    if (_enems[t] == null) {
	      _enems.RemoveAt(t);
	    }
      else if (_enems[t].GetComponent<AICharacter>() == null) {
	      _enems.RemoveAt(t);
	    }
	  }

	  if (_ifKillAllFinish) {

      if (_enems.Count <= 0) {
        OnEnd(true);
      }
    }
	}

  void OnDestroy() {
    // Survivors are destroyed 3 seconds after this object, not at the same moment.
    if (_enems != null)
      for (int t = 0; t < _enems.Count;t++) {
        if (_enems[t] != null) {
          Destroy(_enems[t].gameObject, 3f);
        }
      }
  }

  private void SpawnBots() {
    int totalEnemies = 0;
    foreach (EnemyItem enm in _enemies) {
      totalEnemies += enm.count;
    }
    _enems = new List<Transform>();
    int curCount = 0;
    // curCount only offsets the loop bounds, so each item still spawns exactly its count of
    // enemies.
    foreach (EnemyItem enm in _enemies) {

      int count = enm.count;
      if (enm.isRandom) {

        for (int t = curCount; t < curCount + count; t++) {
          // The spawn point is a random offset of ±_spawnRange on x and z. With a range of 3,
          // enemies land in a 6 by 6 square around this object, and they follow a separate random
          // point in the same square.
          Transform eins = Instantiate(NpcAsset.Instance.GetRandomNpc(enm.npcType), transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange), new Quaternion()) as Transform;
          eins.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;
          eins.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange));
          if (eins.GetComponent<IndicateObjOnMap>()) {
            eins.GetComponent<IndicateObjOnMap>().Color = Color.red;
          } else {
            eins.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
          }
          _enems.Add(eins);

       }


        curCount += count;
      }
      else {

        for (int t = curCount; t < curCount + count; t++) {
          
          // Non-random items look up a specific NPC by keyName instead of choosing by npcType.
          Transform eins = Instantiate(NpcAsset.Instance.GetExactNpc(enm.keyName), transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange), new Quaternion()) as Transform;
          eins.gameObject.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.RED;
          eins.GetComponent<AICharacter>().Follow(transform.position + Vector3.forward * UnityEngine.Random.Range(-_spawnRange, _spawnRange) + Vector3.right * UnityEngine.Random.Range(-_spawnRange, _spawnRange));
          if (eins.GetComponent<IndicateObjOnMap>()) {
            eins.GetComponent<IndicateObjOnMap>().Color = Color.red;
          } else {
            eins.gameObject.AddComponent<IndicateObjOnMap>().Color = Color.red;
          }
          _enems.Add(eins);
        }

        curCount += count;
      }
    }

    // Listeners fire only after every enemy from every item has been created.
    _OnSpawnAllEnemies.Invoke();
  }

  protected void OnEnd(bool result) {
    base.OnEnd(result);
  }
}
