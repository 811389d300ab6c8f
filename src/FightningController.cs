/*
 * Runs the fight bookkeeping for the character it is attached to. A combo counter rises with hits
 * dealt and resets on hits taken or after 5 idle seconds. Enemy-faction fighters are queued in a
 * buffer through AddEnemy. Once per second CheckEnemiesList moves buffered fighters within
 * _farDistance into the active list and drops destroyed or distant ones. The active list decides
 * whether background or battle music plays, and the nearest active enemy becomes the current one
 * when none is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class FightningController : MonoBehaviour
{
    private Transform _transform;
    private GTAThirdPersonCharacter _tpc;
    private CharLife _charLife;

    /// <summary>
    /// Ranges from 0 to _maxComboIndex, and every change is announced through OnChangeComboIndex.
    /// </summary>
    private int _comboIndex;
    [SerializeField]
    private int _maxComboIndex;
    /// <summary>
    /// Seconds since the last hit dealt. Update resets the combo once this reaches _resetComboTime.
    /// </summary>
    private float _resetComboTimer;
    private float _resetComboTime = 5;
    [SerializeField]
    private float _farDistance;
    [SerializeField]
    private float _nearDistance;
    [SerializeField]
    private float _maxActiveEnemies;
    /// <summary>
    /// Set each physics step by FindPossibleTarget.
    /// </summary>
    private bool _possibleTarget;
    
    private GTAThirdPersonCharacter _currentEnemy;
    /// <summary>
    /// AddEnemy and RemoveEnemy touch only the buffer. _enemies is refilled from it by distance in
    /// CheckEnemiesList.
    /// </summary>
    private List<GTAThirdPersonCharacter> _enemiesBuffer = new List<GTAThirdPersonCharacter>();
    private List<GTAThirdPersonCharacter> _enemies = new List<GTAThirdPersonCharacter>();

    private static FightningController _instance;

    public int ComboIndex { get => _comboIndex; }
    public int MaxComboIndex { get => _maxComboIndex; }
    public float MaxActiveEnemies { get => _maxActiveEnemies; }
    public bool PossibleTarget { get => _possibleTarget; }
    public List<GTAThirdPersonCharacter> Enemies { get => _enemies; }
    public GTAThirdPersonCharacter CurrentEnemy { get => _currentEnemy; }
    /// <summary>
    /// Caches the first FightningController found in the scene.
    /// </summary>
    public static FightningController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FightningController>();
            }
            return _instance;
        }
    }

    public Action<int> OnChangeComboIndex;

    private MMusic _mmusic;

    #region Engine core events
    private void Awake()
    {
        InitialiazeComponents();
        SubscribeOnEvents();
    }

    /// <summary>
    /// For example, five seconds after the last hit dealt, a nonzero combo drops to 0.
    /// </summary>
    private void Update()
    {
        if (_resetComboTimer < _resetComboTime)
        {
            _resetComboTimer += Time.deltaTime;
        }
        else
        {
            if (_comboIndex != 0)
            {
                ResetComboIndex();
            }
        }
    }

    private void FixedUpdate()
    {
        // This scan also orders nearby Enemy-faction NPCs to attack.
        _possibleTarget = FindPossibleTarget();
        
        CheckEnemiesList();
        if (_enemies.Count == 0)
        {
            // An empty active list means no fight, so the music fades back to the background clip.
            if (_mmusic.CurrentClip != "Background")
            {
                _mmusic.CrossFade("Background");
            }
            return;
        }
        if (_mmusic.CurrentClip != "Battle")
        {
            _mmusic.CrossFade("Battle");
        }
        
        // A new current enemy is chosen only when none is set, so an existing one is kept even if
        // another comes closer.
        if (_currentEnemy == null) 
       {
            _currentEnemy = GetNearEnemy();
        }
    }

    private void OnDestroy()
    {
        UnsubscribeFromEvents();
    }

    /// <summary>
    /// Timestamps that limit enemy list checks and sorting to once per second each.
    /// </summary>
    private float _nextCheckTime;
    private float _nextSortingTime;
    
    #endregion 

    #region Augment initialization
    private void InitialiazeComponents()
    {
        _transform = transform;
        _tpc = GetComponent<GTAThirdPersonCharacter>();
        _charLife = GetComponent<CharLife>();
        _mmusic = FindObjectOfType<MMusic>();
    }
    #endregion

    #region Subscriptions
    private void SubscribeOnEvents()
    {
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    }

    private void UnsubscribeFromEvents()
    {
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
        }
    }
    #endregion

    private void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        // A hit dealt by this object raises the combo, and a hit taken resets it.
        if (source == gameObject)
        {
            IncreaseComboIndex();
        }

        if (charLife == GetComponent<CharLife>())
        {
            ResetComboIndex();
        }
        
        GTAThirdPersonCharacter damageSource = source.GetComponentInParent<GTAThirdPersonCharacter>();
        if (!damageSource)
        {
            return;
        }
        // After hitting a character, the victim is queued as an enemy and made current at once.
        if (damageSource == _tpc)
        {
            GTAThirdPersonCharacter victim = charLife.GetComponent<GTAThirdPersonCharacter>();
            if (!victim)
            {
                return;
            }
            AddEnemy(victim);
            _currentEnemy = victim;
        }
        else if (charLife == _charLife)
        {
            AddEnemy(damageSource);
            // When hit, the attacker becomes current only if the scene's controller has no current
            // enemy yet.
            if (Instance.CurrentEnemy == null)
            {
                SetCurrentEnemy(damageSource);
            }
        }
    }

    private void IncreaseComboIndex()
    {
        // At the cap, only the timer is refreshed. With a max of 3, a fourth hit keeps the combo
        // at 3 for another 5 seconds.
        if (_comboIndex >= _maxComboIndex)
        {
            _resetComboTimer = 0;
            return;
        }
        _comboIndex += 1;
        _resetComboTimer = 0;
        if (OnChangeComboIndex != null)
        {
            OnChangeComboIndex(_comboIndex);
        }
        Debug.Log(_comboIndex);
    }

    public void ResetComboIndex()
    {
        _comboIndex = 0;
        if (OnChangeComboIndex != null)
        {
            OnChangeComboIndex(_comboIndex);
        }
        Debug.Log(_comboIndex);
    }
    
    private void OnNPCDied(CharLife obj)
    {
        GTAThirdPersonCharacter tpc = obj.GetComponent<GTAThirdPersonCharacter>();
        if (!tpc)
        {
            return;
        }
        // Only characters in the active list are handled. They are removed from the buffer, and
        // the current enemy is cleared when it died.
        GTAThirdPersonCharacter findResult = _enemies.Find(x => x.GetInstanceID() == tpc.GetInstanceID());
        if(!findResult)
        {
            return;
        }
        RemoveEnemy(findResult);
        if (_currentEnemy == tpc)
        {
            _currentEnemy = null;
        }
    }

    #region Enemy helpers
    /// <summary>
    /// With two or more enemies, one throttled sorting pass runs first, so the head of the list may
    /// reflect an older order.
    /// </summary>
    public GTAThirdPersonCharacter GetNearEnemy()
    {
        switch (_enemies.Count)
        {
            case 0:
                return null;
            case 1:
                return _enemies[0];
            default:
                SortEnemiesByDistance(_enemies);
                if (_enemies[0] != null)
                {
                    return _enemies[0];
                }
                else
                {
                    return null;
                }
        }
    }

    private void CheckEnemiesList()
    {
        if (_nextCheckTime > Time.time)
        {
            return;
        }

        // Each RemoveAt is followed by i-- so that the element shifted into slot i is not skipped.
        _nextCheckTime = Time.time + 1;
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (_enemies[i] == null)
            {
                _enemies.RemoveAt(i);
                i--;
            }
            else
            {
                if (Vector3.Distance(transform.position, _enemies[i].transform.position) > _farDistance)
                {
                    // A current enemy that moved out of range is cleared so FixedUpdate can pick a
                    // new one.
                    if (_currentEnemy != null && _currentEnemy.GetInstanceID() == _enemies[i].GetInstanceID())
                    {
                        _currentEnemy = null;
                    }

                    _enemies.RemoveAt(i);
                    i--;
                }
            }
        }
        
        for (int i = 0; i < _enemiesBuffer.Count; i++)
        {
            if (_enemiesBuffer[i] == null)
            {
                _enemiesBuffer.RemoveAt(i);
                i--;
            }
        }

        // Buffered enemies within range join _enemies once each.
        foreach (var enemy in _enemiesBuffer)
        {
            if (Vector3.Distance(transform.position, enemy.transform.position) < _farDistance && !_enemies.Contains(enemy))
            {
                _enemies.Add(enemy);
            }
        }
    }

    /// <summary>
    /// Runs one adjacent-swap pass over squared distances, at most once per second. For distances
    /// 9, 4, 1 it gives 4, 1, 9. The starting value of -1 means the first entry is never swapped.
    /// </summary>
    private void SortEnemiesByDistance(List<GTAThirdPersonCharacter> tList)
    {
        if (_nextSortingTime > Time.time)
        {
            return;
        }
        _nextSortingTime = Time.time + 1;
        float signDistance = -1;
        for (int i = 0, iMax = tList.Count; i < iMax; i++)
        {
            if (tList[i] == null)
            {
                continue;
            }
            float distance = (transform.position - tList[i].transform.position).sqrMagnitude;
            if (distance < signDistance)
            {
                GTAThirdPersonCharacter temp = tList[i - 1];
                tList[i - 1] = tList[i];
                tList[i] = temp;
            }
            else
            {
                signDistance = distance;
            }
        }
    }

    /// <summary>
    /// True when the character is among the first _maxActiveEnemies entries, or is not tracked at
    /// all. With a maximum of 2, index 2 returns false.
    /// </summary>
    public bool IsActiveEnemy(GTAThirdPersonCharacter tpc)
    {
        SortEnemiesByDistance(_enemies);
        GTAThirdPersonCharacter findResult = _enemies.Find(x => x.GetInstanceID() == tpc.GetInstanceID());
        if (findResult != null)
        {
            return _enemies.IndexOf(findResult) < _maxActiveEnemies;
        }
        return true;
    }

    public void AddEnemy(GTAThirdPersonCharacter tpc)
    {
        // Only Enemy-faction characters are queued, and one already buffered with the same
        // instance ID is not added again.
        if (tpc.characterFraction != CharacterFraction.Enemy)
        {
            return;
        }
        var result = _enemiesBuffer.Find(x => x.GetInstanceID() == tpc.GetInstanceID());
        if (!result)
        {
            _enemiesBuffer.Add(tpc);
        }
    }

    public void RemoveEnemy(GTAThirdPersonCharacter tpc)
    {
        // Clears the current enemy when it is the one removed, and takes the character out of the
        // buffer only.
        if (_currentEnemy != null && _currentEnemy.GetInstanceID() == tpc.GetInstanceID())
        {
            _currentEnemy = null;
        }
        _enemiesBuffer.Remove(tpc);
    }

    public void SetCurrentEnemy(GTAThirdPersonCharacter tpc)
    {
        if (tpc.characterFraction != CharacterFraction.Enemy)
        {
            return;
        }
        _currentEnemy = tpc;
    }
    #endregion

    /// <summary>
    /// Find NPC what want to atack player
    /// </summary>
    /// <returns>Is target nearby</returns>
    private bool FindPossibleTarget()
    {
        // Scans every CharLife within 4 units. Each Enemy-faction AI found is ordered to attack
        // this object. The scan returns true at the first living one that is not this character
        // and has no seat controller, so later ones get no order on that step.
        foreach (var charLife in CharLife.charlifes)
        {
            if (Vector3.Distance(transform.position, charLife.transform.position) < 4)
            {
                GTAThirdPersonCharacter tpc = charLife.GetComponent<GTAThirdPersonCharacter>();
                if (tpc && tpc.characterFraction == CharacterFraction.Enemy)
                {
                    AICharacter aiChar = tpc.GetComponent<AICharacter>();
                    if (aiChar)
                    {
                        aiChar.Attack(gameObject.transform);
                    }
                        

                    if (_charLife != charLife &&
                        !charLife.GetComponent<CharSitInCarController>() &&
                        charLife.CurrentHealth > 0)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
