/*
 * Runs a scripted conversation at a trigger spot: when the tagged player enters, it shows the
 * talking panel, freezes the player and every listed actor, switches them all to the talking
 * animator and walks through the step list one call of NextStep at a time. Each step points the
 * camera at the speaker, logs the localized line in the quest log and raises OnNextStep, which the
 * panel uses to print the text. After the last step EndTalking restores the camera, menu canvas,
 * animators and physics, raises OnEndTalking, reports success to the quest item base, and either
 * destroys the spot or shows its mark again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EQI_TalkWithNPC : EventQuestItem
{
    /// <summary>
    /// Prefab spawned at this spot by SetSideTalking after a talk ends; Start hooks it up only when
    /// the nav-mesh edge point is found.
    /// </summary>
    [SerializeField]
    private GameObject _nextDialogItem;

    [System.Serializable]
    public class TalkingStepUnityEvent : UnityEvent<TalkingStep> { }

    public UnityEvent OnStartTalking = new UnityEvent();
    public UnityEvent OnEndTalking = new UnityEvent();
    /// <summary>
    /// Raised with the step being shown, before _stepID advances.
    /// </summary>
    public TalkingStepUnityEvent OnNextStep = new TalkingStepUnityEvent();
    [SerializeField]
    private List<TalkingStep> _steps = new List<TalkingStep>();
    [SerializeField]
    private List<Animator> _actors = new List<Animator>();
    [SerializeField]
    private MeshRenderer _cylinderMark;

    /// <summary>
    /// Actor controllers saved by StartTalking in _actors order; EndTalking restores them by the
    /// same index.
    /// </summary>
    private List<RuntimeAnimatorController> standartNPCAnimators = new List<RuntimeAnimatorController>();

    [System.Serializable]
    public class TalkingStep
    {
        [SerializeField]
        public int _actorID;
        [SerializeField]
        public string message;
        /// <summary>
        /// When true the step is spoken by the player and _actorID is not read.
        /// </summary>
        public bool actorIsPlayer;
    }
    public List<TalkingStep> Steps
    {
        get { return _steps; }
    }

    [SerializeField]
    private float _radiusForReposition = 50;

    public Vector3 deltaPositionCamera;

    private Transform _cameraContainer;
    /// <summary>
    /// Index of the next step to show; NextStep ends the talk once it equals the step count.
    /// </summary>
    private int _stepID;
    [SerializeField]
    private RuntimeAnimatorController _talkingAnimator;
    private RuntimeAnimatorController playerAnimator;
    [SerializeField]
    private bool destroyAfterEnd;
    /// <summary>
    /// Set by OnTriggerEnter; StartTalking, NextStep and EndTalking all read it, so a talk can only
    /// start after the player has entered.
    /// </summary>
    private Animator player;
    private void Awake()
    {
        // Saved so EndTalking can put the camera back under the same parent.
        _cameraContainer = Camera.main.transform.parent;
    }

    // Use this for initialization
    void Start()
    {
        Vector3 correctionPoint, error;
        // The spot moves twice the error away from the edge point, e.g. error (1,0,0) puts it at
        // correctionPoint minus (2,0,0), and only if that point is free.
        if (StaticDrivingByRoadsPathBuilder.GetPointOnNavMeshEdge(gameObject.transform.position, _radiusForReposition, out correctionPoint, out error, 8))
        {
            if (CheckSpaceIsFree(correctionPoint))
            {
                transform.position = correctionPoint + error * -2f;
            }
            else
            {
                Debug.Log("Reposition fail, free = " + CheckSpaceIsFree(correctionPoint));
            }
            if (_nextDialogItem != null)
            {
                OnEndTalking.AddListener(SetSideTalking);
            }
            
        }
           
    }

    void SetSideTalking()
    {
       var currentObject = Instantiate(_nextDialogItem, transform.position, transform.rotation);
        currentObject.transform.SetParent(_parrentBaseQuest.gameObject.transform);


    }
    /// <summary>
    /// A true result from the utility check means the area is occupied, so it maps to false here:
    /// cars are checked within 5 units, characters within 2.
    /// </summary>
    protected bool CheckSpaceIsFree(Vector3 targetPoint)
    {
        bool trafficCarsCheck = GTAUtility.CheckSpaceIsFree(targetPoint, 5f, RCC_CarControllerV3.listCarControllers);
        if (trafficCarsCheck)
        {
            return false;
        }

        bool charsCheck = GTAUtility.CheckSpaceIsFree(targetPoint, 2f, CharLife.charls);
        if (charsCheck)
        {
            return false;
        }



        return true;
    }

    public void StartTalking()
    {

        if (_steps.Count == 0)
        {
            return;
        }
        if (OnStartTalking != null)
        {
            OnStartTalking.Invoke();
        }

        // Detached so NextStep can place the camera in world space.
        Camera.main.transform.SetParent(null);
        GameMenu.Instance.GetComponent<Canvas>().enabled = false;
        Vector3 currentPosition;

        currentPosition = player.transform.position;



        // Position is read before and written back after the controller swap, so the player keeps
        // its spot across the swap.
        playerAnimator = player.runtimeAnimatorController;
        player.runtimeAnimatorController = _talkingAnimator;

        player.transform.position = currentPosition;
        var scripts = player.GetComponents<MonoBehaviour>();
        player.GetComponent<Rigidbody>().isKinematic = true;

        for (int i = 0; i < _actors.Count; i++)
        {
            currentPosition = _actors[i].transform.position;
            standartNPCAnimators.Add(_actors[i].runtimeAnimatorController);
            _actors[i].runtimeAnimatorController = _talkingAnimator;
            _actors[i].transform.position = currentPosition;
            if (_actors[i].GetComponent<Rigidbody>())
            {
                _actors[i].GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        Vector3 playerPosition = player.transform.position;

        foreach(Animator animator in _actors)
        {
            animator.transform.LookAt(playerPosition);
        }

        
        // Hiding the mark and turning off the collider stops a second trigger entry during the
        // talk.
        if (_cylinderMark != null)
        {
            _cylinderMark.enabled = false;
        }

        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }

        NextStep();
    }

    public void NextStep()
    {
        if (_stepID == _steps.Count)
        {
            EndTalking();
            return;
        }

        Transform stepActor = null;
        // The first actor is the default target the player faces.
        stepActor = _actors[0].transform;
        
        player.transform.LookAt(stepActor.position);

        if (_steps[_stepID].actorIsPlayer)
        {
            stepActor = player.transform;
            Vector3 stepActorPosition = stepActor.transform.position;
            foreach (Animator animator in _actors)
            {
                animator.transform.LookAt(stepActorPosition);
            }
        }
        else
        {
            // _actorID is an index into _actors.
            stepActor = _actors[_steps[_stepID]._actorID].transform;
            player.transform.LookAt(stepActor.position);
        }

        var currentPosition = stepActor.transform.position;
        stepActor.GetComponent<Animator>().SetTrigger("StartTalking");
        stepActor.GetComponent<Animator>().SetFloat("BlendTalking", Random.Range(0f, 1f));
        stepActor.transform.position = currentPosition;

        // For a speaker at the origin facing +z with right +x, the camera sits at (1, 1.5, 1.5)
        // plus deltaPositionCamera and looks at (0, 1.2, 0).
        Camera.main.transform.transform.position = stepActor.position + stepActor.forward * 1.5f + stepActor.right + stepActor.up * 1.5f + deltaPositionCamera;
        Camera.main.transform.transform.LookAt(stepActor.position + stepActor.up * 1.2f);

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
        {
            OnNextStep.Invoke(_steps[_stepID]);
        }

        _stepID++;
    }

    public void EndTalking()
    {
        

        Camera.main.transform.SetParent(_cameraContainer);
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localRotation = Quaternion.identity;
        GameMenu.Instance.GetComponent<Canvas>().enabled = true;
        Vector3 currentPosition;


        currentPosition = player.transform.position;

        player.runtimeAnimatorController = playerAnimator;
        player.transform.position = currentPosition;
        player.GetComponent<Rigidbody>().isKinematic = false;

        for (int i = 0; i < _actors.Count; i++)
        {
            currentPosition = _actors[i].transform.position;
            _actors[i].runtimeAnimatorController = standartNPCAnimators[i];
            _actors[i].transform.position = currentPosition;
            if (_actors[i].GetComponent<Rigidbody>())
            {
                _actors[i].GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        // Listeners, including the talking panel that closes on this, run before the quest item
        // reports its result and before the spot may be destroyed.
        if (OnEndTalking != null)
        {
            OnEndTalking.Invoke();
        }
        OnEnd(true);

        if (destroyAfterEnd)
        {
            Destroy(gameObject);
        }
        else if (_cylinderMark != null)
        {
            _cylinderMark.enabled = true;
        }

    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {

            if (_steps.Count == 0)
            {
                return;
            }

            // The panel must exist before StartTalking, because its OnNextStep listener has to be
            // registered before the first NextStep prints.
            player = col.gameObject.GetComponent<Animator>();
            
            EQI_TalkingUI.Show(this);
            StartTalking();
        }
    }

    protected void OnEnd(bool result)
    {
        base.OnEnd(result);

    }
    private void OnDestroy()
    {
        if (OnEndTalking != null)
        {
            OnEndTalking.RemoveListener(SetSideTalking);
        }
    }
}
