/*
 * Drives a fire rescue quest in one of two modes. When _characterForCarring lists objects, they
 * get green arrows, and the end marker shows only while the player holds something. Delivering
 * held objects into this trigger completes the parent BaseQuest once none remain. Otherwise Start
 * spawns a hidden NPC at each capsule collider under the parent, and SetActiveIndicators reveals
 * them. Update shows the end marker while any of them follows, and each following NPC delivered
 * here is removed until the empty list completes the quest.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the fire rescue either with carried bodies (_characterForCarring not empty) or with spawned NPCs
/// that follow the player to markEndPoint.
/// </summary>
public class FireQuestHelper : MonoBehaviour {
    public IndicateObjOnMap markBasePoint;
    public IndicateObjOnMap markEndPoint;
    [SerializeField] Transform[] _characterForCarring;
    private List<AICharacter> npcs = new List<AICharacter>();
    private List<ArrowsOnCarrybles> carryableObjectsArrows = new List<ArrowsOnCarrybles>();
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter _player;

    /// <summary>
    /// The trigger, mesh and map indicator are toggled together, so markEndPoint.enabled also
    /// records whether the marker is shown.
    /// </summary>
    private void SetStateSphereEndPoint(bool state)
    {
        markEndPoint.GetComponent<SphereCollider>().enabled = state;
        markEndPoint.GetComponent<MeshRenderer>().enabled = state;
        markEndPoint.enabled = state;
    }

    void Update()
    {
        // The player is looked up by tag each frame until found, and nothing else runs before
        // that.
        if (_player == null) {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p)
            { 
                _player = p.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            }
            else{
                return;
            }
        }

        if(_characterForCarring.Length > 0){
            if (_player.ObjectInHand != null)
            {
                SetStateSphereEndPoint(true);
            }
            else
            {
                SetStateSphereEndPoint(false);
            }

            return;
        }

        bool isFind = false;
        foreach (var n in npcs)
        {
            // Delivered NPCs are destroyed, and destroyed Unity objects compare equal to null, so
            // they are skipped.
            if (!n)
                continue;

            FollowToPlayerNPC follow = n.GetComponent<FollowToPlayerNPC>();
            
            if (follow.stageNPC == FollowToPlayerNPC.STAGE.FOLLOW) 
            {
                if (!markEndPoint.enabled)
                {
                    SetStateSphereEndPoint(true);
                }
                isFind = true;
                break;
            }

        }

        if (!isFind)
        {
            if (markEndPoint.enabled)
            {
                SetStateSphereEndPoint(false);
            }
        }
    }

    /// <summary>
    /// Spawns a random foot passenger at the capsule's pose and adds the follow, fail-on-death and
    /// destroy-on-quest-end behaviours. It then marks the NPC with a green arrow and drops it onto
    /// ground hit within 10 units below; with no hit, it stays at the capsule's position.
    /// </summary>
    private AICharacter SpawnNPC(CapsuleCollider capsuleCollider)
    {
        Transform npcTransform = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);
        Transform rnown = Transform.Instantiate(npcTransform, capsuleCollider.transform.position, capsuleCollider.transform.rotation);
        GameObject _zombie = rnown.gameObject;
        _zombie.AddComponent<FollowToPlayerNPC>();
        _zombie.AddComponent<IsDieThenQuestFail>();
        _zombie.AddComponent<IsQuestCompleteThenDestroyGO>();
        _zombie.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().enabled = true;
        JoinArrow.TargetArrowNPC(_zombie, JoinArrow.ColorArrow.GREEN);
        RaycastHit hit;
        if (Physics.Raycast(capsuleCollider.transform.position, Vector3.down, out hit, 10f)) 
        {
            rnown.position = hit.point;
        }
        return _zombie.GetComponent<AICharacter>();
    }

    void Start()
    {
        // Only objects with a CarrybleObject get an ArrowsOnCarrybles, which removes the arrow on
        // pickup and recreates it on drop.
        if(_characterForCarring.Length > 0){
            foreach(var i in _characterForCarring){
                i.gameObject.SetActive(true);
                var arr = JoinArrow.TargetArrowNPC(i.GetComponentInChildren<Animator>().gameObject, JoinArrow.ColorArrow.GREEN);
                if(i.GetComponent<CarrybleObject>()){
                    carryableObjectsArrows.Add(new ArrowsOnCarrybles(i.GetComponent<CarrybleObject>(), arr));
                }
            }
            return;
        }
           

        // The capsules serve only as spawn points: each gets one NPC, kept inactive until
        // SetActiveIndicators, and then their objects are destroyed.
        CapsuleCollider[] capsuleCollider = transform.parent.GetComponentsInChildren<CapsuleCollider>();
        foreach (var c in capsuleCollider)
        {
            AICharacter n = SpawnNPC(c);
            npcs.Add(n);
            n.gameObject.SetActive(false);
        }

        for (int i = capsuleCollider.Length, j = 0; j < i; j++)
        {
            Destroy(capsuleCollider[j].gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>() && 
            col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand){
            var hand = col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand.transform;
            Destroy(hand.gameObject);
            col.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().ObjectInHand = null;

            // Destroy is deferred to the end of the frame, so the object just delivered still
            // compares non-null here and is excluded by reference. Example: with three listed
            // bodies, the first two deliveries return here and the third completes the quest.
            foreach(var t in _characterForCarring){
                if(t != null && t != hand)
                    return;
            }

            BaseQuest quest = GetComponentInParent<BaseQuest>();
            if (quest)
            {
                quest.Completed(true);
                Destroy(this.gameObject);   
            }
        }

        // Only NPCs from this quest's list that are currently following count, matched by the root
        // of the entering collider.
        var npc = col.transform.root.GetComponent<AICharacter>();
        if (npc && npcs.Contains(npc) && npc.GetComponent<FollowToPlayerNPC>().stageNPC == FollowToPlayerNPC.STAGE.FOLLOW)
        {
            IsDieThenQuestFail isDieThenQuestFail = npc.GetComponent<IsDieThenQuestFail>();
            // Disabling first unsubscribes it from quest completion and stops its per-frame health
            // check.
            isDieThenQuestFail.enabled = false;
            Destroy(isDieThenQuestFail);
            Destroy(npc.gameObject);
            // RemoveNPC can still read components from npc because the destroy takes effect only
            // at the end of the frame.
            RemoveNPC(npc);
        }
        
    }

    private void AddNPC(AICharacter npc)
    {
        npcs.Add(npc);
    }

    /// <summary>
    /// When the list becomes empty, the parent quest is completed and this helper destroyed;
    /// without a BaseQuest in the parents, nothing completes.
    /// </summary>
    private void RemoveNPC(AICharacter npc)
    {
        npcs.Remove(npc);
        npc.GetComponent<FollowToPlayerNPC>().enabled = false;
        if (npcs.Count == 0)
        {
            BaseQuest quest = GetComponentInParent<BaseQuest>();
            if (quest)
            {
                quest.Completed(true);
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Called by FireStartPoint when the player arrives: hides the base marker, and each NPC
    /// lacking a map indicator gets one and is activated.
    /// </summary>
    public void SetActiveIndicators()
    {
        markBasePoint.enabled = false;
        foreach (var n in npcs)
        {
            IndicateObjOnMap i = n.gameObject.GetComponent<IndicateObjOnMap>();
            if (!i)
            {
                n.gameObject.AddComponent<IndicateObjOnMap>();
                n.gameObject.SetActive(true);
            }
        }
    }

    private class ArrowsOnCarrybles{
        public CarrybleObject CarryObject;
        public GameObject Arrow;

        public ArrowsOnCarrybles(CarrybleObject obj, GameObject arrow){
            CarryObject = obj;
            Arrow = arrow;
            CarryObject.OnDroped += OnDroped;
            CarryObject.OnTaked += OnTaked;
        }

        private void OnTaked(){
            if(Arrow != null) GameObject.Destroy(Arrow);
        }

        private void OnDroped(){
            if(Arrow == null){
                Arrow = JoinArrow.TargetArrowNPC(CarryObject.GetComponentInChildren<Animator>().gameObject, JoinArrow.ColorArrow.GREEN);
            }
        }
    }
}
