/*
 * Runs a scripted conversation between the player and NPCs spawned from spawn-point assets. The
 * first trigger stay by a non-flying Player-tagged character opens TalkingUI and calls
 * StartTalking. StartTalking disables the player's scripts, makes player and actors kinematic,
 * swaps their animator controllers for the talking one and hides AI attacking the player. Each
 * NextStep, driven by the UI button, turns speakers toward each other, moves the camera onto the
 * speaker, logs the line and raises OnNextStep. After the last step, EndTalking restores camera,
 * menu, controllers, scripts and AI, then may destroy itself and its actors.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class TalkingWithNPC : MonoBehaviour
{
    /// <summary>
    /// A concrete subclass lets the step event be serialized and shown in the inspector.
    /// </summary>
    [Serializable]
    public class TalkingStepUnityEvent : UnityEvent<TalkingStep>
    {

    }

    [Serializable]
    public class TalkingStep
    {
        /// <summary>
        /// _actorID indexes _actors, which follow _actorsSpawnPoints order; it is not read when
        /// actorIsPlayer is set.
        /// </summary>
        [SerializeField]
        public int _actorID;
        [SerializeField]
        public string message;
        public bool actorIsPlayer;
    }


    public UnityEvent OnStartTalking = new UnityEvent();
    public UnityEvent OnEndTalking = new UnityEvent();
    public TalkingStepUnityEvent OnNextStep = new TalkingStepUnityEvent();
    [SerializeField]
    List<TalkingStep> _steps = new List<TalkingStep>();
    /// <summary>
    /// Index i in standartNPCAnimators holds actor i's controller from before the talk, restored in
    /// EndTalking.
    /// </summary>
    List<Animator> _actors = new List<Animator>();
    [SerializeField] SpawnPointNPCAsset[] _actorsSpawnPoints = new SpawnPointNPCAsset[1];
    private List<RuntimeAnimatorController> standartNPCAnimators = new List<RuntimeAnimatorController>();
    private List<AICharacter> aggressiveAICharacters = new List<AICharacter>();
    public Vector3 deltaPositionCamera;
    Transform _cameraContainer;
    int _stepID;
    [SerializeField]
    RuntimeAnimatorController _talkingAnimator;
    RuntimeAnimatorController playerAnimator;
    [SerializeField]
    bool destroyAfterEnd;

    public List<TalkingStep> Steps
    {
        get { return _steps; }
    }

    private void Awake()
    {
        // The camera's parent is kept so EndTalking can reattach it at zero local offset.
        _cameraContainer = Camera.main.transform.parent;
        RelaceActorsByNPCAsset();
    }

    void RelaceActorsByNPCAsset()
    {
        // With no spawn points the actor list stays as it is.
        if (_actorsSpawnPoints.Length == 0)
            return;
        foreach (Animator a in _actors)
        {
            Destroy(a.transform.gameObject);
        }

        _actors.Clear();
        foreach (SpawnPointNPCAsset sp in _actorsSpawnPoints)
        {
            _actors.Add(sp.SpawnNpc().GetComponent<Animator>());
        }

       
    }

    /// <summary>
    /// player is set in OnTriggerStay before StartTalking reads it; monoBehaviours holds the
    /// scripts StartTalking disabled, for EndTalking to re-enable.
    /// </summary>
    Animator player;                            
    MonoBehaviour[] monoBehaviours;

    public void StartTalking()
    {
        if (_steps.Count == 0)
            return;
        if (OnStartTalking != null)
            OnStartTalking.Invoke();

        Camera.main.transform.SetParent(null);
        GameMenu.Instance.GetComponent<Canvas>().enabled = false;

        Vector3 playerP = player.transform.position;
        // Position is read before and written back after each controller swap.
        playerAnimator = player.runtimeAnimatorController;
        player.runtimeAnimatorController = _talkingAnimator;
        player.transform.position = playerP;

        player.transform.eulerAngles = new Vector3(0, player.transform.eulerAngles.y, 0);
        monoBehaviours = player.GetComponents<MonoBehaviour>();
        foreach (var mb in monoBehaviours)
            mb.enabled = false;

        // turn off all AI characters in area, which attack player
        AICharacter[] aiList = FindObjectsOfType<AICharacter>();
        foreach(AICharacter ai in aiList)
        {
            if (ai.AttackTarget == player.transform)
            {
                aggressiveAICharacters.Add(ai);
                ai.gameObject.SetActive(false);
            }
        }
        
        player.GetComponent<Rigidbody>().isKinematic = true;
        for (int i = 0; i < _actors.Count; i++)
        {
            Vector3 p = _actors[i].transform.position;
            standartNPCAnimators.Add(_actors[i].runtimeAnimatorController);
            _actors[i].runtimeAnimatorController = _talkingAnimator;
            _actors[i].transform.position = p;
            if(_actors[i].GetComponent<Rigidbody>())
                _actors[i].GetComponent<Rigidbody>().isKinematic = true;
        }

        Vector3 p1 = player.transform.position;
        foreach (Animator t in _actors)
        {
            t.transform.LookAt(p1);
        }

        if (GetComponent<MeshRenderer>() != null)
            GetComponent<MeshRenderer>().enabled = false;
        if (GetComponent<Collider>())
            GetComponent<Collider>().enabled = false;

        NextStep();
    }

    public void NextStep()
    {

        

        // _stepID counts lines already shown: with 3 steps, the fourth call ends the talk.
        if (_stepID == _steps.Count)
        {
            EndTalking();
            return;
        }
        Transform actor = null;


        // The player first faces the first actor; a player line then turns every actor to the
        // player, while an NPC line turns the player to that speaker.
        if (_actors.Count > 0)
        {
            actor = _actors[0].transform;
            player.transform.LookAt(actor.position);
        }

        if (_steps[_stepID].actorIsPlayer)
        {
            actor = player.transform;
            Vector3 p = actor.transform.position;
            foreach (Animator t in _actors)
            {
                t.transform.LookAt(p);
            }
        }
        else
        {
            actor = _actors[_steps[_stepID]._actorID].transform;
            player.transform.LookAt(actor.position);
        }

        Vector3 p2 = actor.transform.position;

        actor.GetComponent<Animator>().SetTrigger("StartTalking");
        actor.GetComponent<Animator>().SetFloat("BlendTalking", UnityEngine.Random.Range(0f, 1f));

        actor.transform.position = p2;

        // The camera sits 1.5 in front, 1 right and 1.5 above the speaker plus
        // deltaPositionCamera, aimed 1.2 above its pivot.
        Camera.main.transform.transform.position = actor.position + actor.forward * 1.5f + actor.right + actor.up * 1.5f + deltaPositionCamera;
        Camera.main.transform.transform.LookAt(actor.position + actor.up * 1.2f);

        Color color = Color.white;

        if (_steps[_stepID].actorIsPlayer)
        {
            QuestLogSystem.Instance.AddEntry(XLocalization.Get(_steps[_stepID].message), Color.white, player.name, color);
        }
        else
        {
            QuestLogSystem.Instance.AddEntry(XLocalization.Get(_steps[_stepID].message), Color.white, _actors[_steps[_stepID]._actorID].gameObject.name, color);
        }

        if (OnNextStep != null)
            OnNextStep.Invoke(_steps[_stepID]);
        _stepID++;
    }



    public void EndTalking()
    {
        Camera.main.transform.SetParent(_cameraContainer);
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localRotation = Quaternion.identity;
        GameMenu.Instance.GetComponent<Canvas>().enabled = true;

        Vector3 playerP = player.transform.position;
        player.runtimeAnimatorController = playerAnimator;
        player.transform.position = playerP;
        player.GetComponent<Rigidbody>().isKinematic = false;

        foreach (var mb in monoBehaviours)
            mb.enabled = true;


        if (aggressiveAICharacters.Count > 0)
        {
            foreach (var aggrAIChar in aggressiveAICharacters)
            {
                aggrAIChar.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < _actors.Count; i++)
        {
            Vector3 p = _actors[i].transform.position;
            _actors[i].runtimeAnimatorController = standartNPCAnimators[i];
            _actors[i].transform.position = p;
            if (_actors[i].GetComponent<Rigidbody>())
                _actors[i].GetComponent<Rigidbody>().isKinematic = false;
        }
        // The trigger collider stays off and _talkingStart stays set, so each object runs its talk
        // once. With destroyAfterEnd the actors and this object are destroyed; otherwise the mesh
        // reappears.
        if (destroyAfterEnd)
        {
            foreach (var a in _actors)
            {
                Destroy(a.transform.gameObject);
            }
            Destroy(gameObject);
        }
        else if (GetComponent<MeshRenderer>() != null)
            GetComponent<MeshRenderer>().enabled = true;
        // OnEndTalking fires last, and TalkingUI closes itself on it.
        if (OnEndTalking != null)
            OnEndTalking.Invoke();
    }

    bool _talkingStart = false;
    const string tagPlayer = "Player";

    private void OnTriggerStay(Collider col)
    {
        if (!_talkingStart && col.gameObject.CompareTag("Player"))
        {
            var playerC = col.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            // A flying player is skipped on this stay but may start the talk on a later one.
            if (playerC && playerC.IsFlying)
                return;
            // Set before the empty-steps check, so a talk with no steps is not retried.
            _talkingStart = true;

            if (_steps.Count == 0)
                return;
            player = col.gameObject.GetComponent<Animator>();
            // Show comes first so the panel is already listening when StartTalking fires the first
            // OnNextStep.
            TalkingUI.Show(this);
            StartTalking();
        }
    }
}
