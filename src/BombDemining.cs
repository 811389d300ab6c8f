/*
 * Runs one bomb's defusal. Player entry freezes control, switches the character's animator to a
 * kneel and opens a mini-game window loaded from Resources. Mini-game success, quest results and
 * player damage then stand the character up, close the window or spawn an explosion. The animator
 * helper reports back through OnSitDownKnee and OnStandingUp. The _sitting and _isDamage flags
 * carry a hit across those callbacks. When no active bombs remain, the scene's quest is completed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.ThirdPerson;

public class BombDemining : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private GameObject _prefabBigExplosion;

    [SerializeField]
    private GameObject _bomb;

    [SerializeField]
    private RuntimeAnimatorController _runtimeAnimatorController;

    private GameObject _UIGame;

    private BombDeminingSwitchAnimatorControler _bombDeminingSwitchAnimatorControler;

    /// <summary>
    /// _sitting is true from trigger entry until the kneel ends, and again after standing up; it is
    /// false while the mini-game is open. _isDamage records a hit to handle when the current
    /// animation ends.
    /// </summary>
    private bool _sitting;
    private bool _isDamage;

    [SerializeField]
    private UnityEvent _onComplete = new UnityEvent();

    [SerializeField]
    private UnityEvent _onOut = new UnityEvent();

    [SerializeField]
    private string _nameresource = "CanvasSimonGame";

    private bool _isActive = true;
    #endregion Fields

    #region Methods

    private void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplete;
    }

    private void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplete;
    }

    private void CloseGameWindow()
    {
        if (_UIGame)
        {
            _UIGame.SetActive(false);

            Destroy(_UIGame);
        }
    }

    /// <summary>
    /// Counts every BombDemining in the scene, this one included, whose _isActive is still set; 0
    /// means all are defused.
    /// </summary>
    public int GetActiveBomb()
    {
        var allBombDemining = FindObjectsOfType<BombDemining>();

        var sum = 0;

        foreach (BombDemining bombDemining in allBombDemining)
        {
            if (bombDemining._isActive)
            {
                sum += 1;
            }
        }

        return sum;
    }

    private void OnSimonGameComplete()
    {
        if (_UIGame == null)
        {
            return;
        }

        CloseGameWindow();

        _bombDeminingSwitchAnimatorControler.StendingUp(false);

        _isActive = false;

        if (GetActiveBomb() <= 0)
        {
            var baseQuest = FindObjectOfType<BaseQuest>();
            if (baseQuest)
            {
                baseQuest.Completed(true);
            }
        }
    }

    /// <summary>
    /// On true, an open window closes and the character stands. On false, an explosion appears at
    /// the bomb for 2 seconds; with an open window, the bomb is also hidden, the animator snapped
    /// back and control returned. Both early returns skip _onComplete.
    /// </summary>
    private void OnQuestComplete(bool state)
    {
        if (state)
        {
            if (_UIGame == null)
            {
                return;
            }

            CloseGameWindow();

            _bombDeminingSwitchAnimatorControler.StendingUp(false);
        }
        else
        {
            if (_UIGame == null)
            {
                Destroy(Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation).gameObject, 2f);

                return;
            }

            CloseGameWindow();

            _bomb.SetActive(false);

            _bombDeminingSwitchAnimatorControler.FastBackSwitch();
            Destroy(_bombDeminingSwitchAnimatorControler);

            SetStateInputController(true);

            Destroy(Instantiate(_prefabBigExplosion, _bomb.transform.position, transform.rotation).gameObject, 2f);
        }

        _onComplete.Invoke();
    }

    /// <summary>
    /// Disabling control also makes the Rigidbody kinematic, so physics forces stop acting while
    /// animation places the character.
    /// </summary>
    private void SetStateInputController(bool state)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        player.GetComponent<GTAThirdPersonUserControl>().enabled = state;
        player.GetComponent<GTAThirdPersonCharacter>().enabled = state;

        player.GetComponent<Rigidbody>().isKinematic = !state;
    }

    /// <summary>
    /// Когда проигрыватель попал в триггер вблизи бомбы
    /// </summary>
    /// <param name="model"></param>
    public void OnTriggerEnterPlayer(Transform model)
    {
        GetComponent<IndicateObjOnMap>().enabled = false;

        SetStateInputController(false);

        // The helper goes on the object holding the Animator above model; its callbacks run when
        // kneeling and standing up end.
        _bombDeminingSwitchAnimatorControler = model.GetComponentInParent<Animator>().gameObject.AddComponent<BombDeminingSwitchAnimatorControler>();
        _bombDeminingSwitchAnimatorControler.SwitchAnimator(_runtimeAnimatorController, OnSitDownKnee, OnStandingUp);

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        player.AddComponent<AroundToTarget>().SetTarget(_bomb.transform, 10f);

        _sitting = true;
        _isDamage = false;
    }

    private void OnSitDownKnee()
    {
        _UIGame = Instantiate(Resources.Load<GameObject>(_nameresource) as GameObject);

        var baseQuest = FindObjectOfType<BaseQuest>();
        var time = (float)baseQuest.time;

        var timerSimon = _UIGame.GetComponentInChildren<TimerBomb>();
        timerSimon.SetNewTime(time);

        var player = GameObject.FindGameObjectWithTag("Player");
        Destroy(player.GetComponent<AroundToTarget>());

        _bombDeminingSwitchAnimatorControler.SaveBones();

        _UIGame.GetComponentInChildren<SimonGame>().onGameComplete.AddListener(OnSimonGameComplete);

        _sitting = false;

        // A hit that arrived during the kneel is handled here: the fresh window closes and the
        // character stands at the faster speed.
        if (_isDamage)
        {
            CloseGameWindow();

            _bombDeminingSwitchAnimatorControler.StendingUp(true);
        }
    }

    private void OnStandingUp()
    {
        _bombDeminingSwitchAnimatorControler.SaveBones();

        Destroy(_bombDeminingSwitchAnimatorControler);

        SetStateInputController(true);

        // _onOut fires only when the stand-up was caused by damage.
        if (_isDamage)
        {
            _onOut.Invoke();
        }

        _sitting = true;
        _isDamage = false;
    }

    /// <summary>
    /// While kneeling, speed 100 rushes the kneel to its end, where OnSitDownKnee sees _isDamage;
    /// otherwise a speed-5 stand-up starts at once if the helper exists.
    /// </summary>
    public void OnDamagePlayer()
    {
        CloseGameWindow();

        if (_sitting)
        {
            if (_bombDeminingSwitchAnimatorControler)
            {
                _bombDeminingSwitchAnimatorControler.GetComponentInParent<Animator>().speed = 100f;
            }
            _isDamage = true;
            return;
        }
        else
        {
            _isDamage = true;

            if (_bombDeminingSwitchAnimatorControler)
            {
                _bombDeminingSwitchAnimatorControler.StendingUp(true);
            }
        }
    }
    #endregion Methods
}
