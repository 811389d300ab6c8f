/*
 * Makes a spawned NPC follow the player. Start disables the character and AI controllers and
 * launches a coroutine. Once the player is within maxFollowRadius, it enables the character and
 * then keeps stageNPC at FOLLOW while in range, or at LOST otherwise. Update moves the character
 * toward the player only in FOLLOW, and other scripts read stageNPC too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using NPCAIControl;

public class FollowToPlayerNPC : MonoBehaviour
{
    [System.Serializable]
    public class EventTargetPlayer : UnityEvent<GameObject> { }

    public enum STAGE
    {
        NONE,
        FOLLOW,
        LOST
    };

    public EventTargetPlayer OnTargetToMainPlayer;
    public EventTargetPlayer OnLostTargetToMainPlayer;
    /// <summary>
    /// Within this class only the gizmo reads this; all distance checks use maxFollowRadius.
    /// </summary>
    public float startFollowRadius = 4;
    public float maxFollowRadius = 10;

    private AICharacter ai;
    private Transform player;
    private Transform m_transform;
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter tpc;

    public STAGE stageNPC;
    Coroutine followCoruntine;

    void Awake()
    {
        ai = GetComponent<AICharacter>();
        m_transform = transform;
        tpc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
    }

    // Use this for initialization
    void Start()
    {
        tpc.SetIsStandable(false);
        tpc.enabled = false;
        ai.enabled = false;
        // If the player is gone later, FindPlayer searches the scene again.
        player = CharParameters_Kostil.inst.transform;
        followCoruntine = StartCoroutine("FollowCorutine");
    }

    void OnDestroy()
    {
        if (followCoruntine != null)
        {
            StopCoroutine(followCoruntine);
        }

        if (tpc)
        {
            // A zero move stops the character from keeping its last input.
            tpc.Move(Vector3.zero, false, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!player){
            player = FindPlayer();
        }
        if(!player || !player.gameObject.activeSelf){
            tpc.Move(Vector3.zero, false, false);
            return;
        }
        if (stageNPC == STAGE.FOLLOW)
        {
            Vector3 playerPos = player.position;
            if (Vector3.Distance(transform.position, playerPos) <= 1.5f) {
                tpc.Move(Vector3.zero, false, false);
            }
            else {
                var dir = playerPos - transform.position;
                dir.y = 0;
                // Steering is horizontal only, so a 3D distance over 1.5 with a horizontal gap
                // under 1 gives half speed. Example: player 2 up and 0.5 across gives a distance
                // of about 2.06 and a move input of 0.5.
                if(dir.magnitude < 1f)
                {
                    tpc.Move(dir.normalized * 1f / 2f, false, false);
                }
                else
                {
                    tpc.Move(dir.normalized * 1f, false, false);
                }
                
            }
        }
        else
        {
            tpc.Move(Vector3.zero, false, false);
        }
    }

    /// <summary>
    /// Phase one polls each second until the player is in range, then enables the character, raises
    /// OnTargetToMainPlayer and leaves the loop.
    /// </summary>
    IEnumerator FollowCorutine()
    {
        while (true) {
            if (stageNPC != STAGE.NONE)
            {
                stageNPC = STAGE.NONE;
            }

            if(!player){
                player = FindPlayer();
            }
            if (player) {
                if(!player.gameObject.activeSelf){
                    yield return new WaitForSeconds(1);   // ожидание игрока жертвой
                }
                if(Vector3.Distance(this.transform.position, player.position) <= maxFollowRadius)
                {
                    if (tpc.enabled == false)
                    {
                        var pos = new Ray(player.position, m_transform.position - player.position).GetPoint(1.5f);
                        tpc.SetIsStandable(true);
                        tpc.enabled = true;
                        
                        // GetPersistentEventCount counts only listeners assigned in the inspector,
                        // so listeners added only with AddListener never trigger an invoke.
                        if (OnTargetToMainPlayer != null && OnTargetToMainPlayer.GetPersistentEventCount() > 0)
                        {
                            OnTargetToMainPlayer.Invoke(gameObject);
                        }
                        break;
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }

        // Phase two rechecks about every 1.5 s: an active player in range sets FOLLOW; otherwise
        // it raises OnLostTargetToMainPlayer and enters the LOST loop.
        while (true){
            if(!player){
                player = FindPlayer();
            }

            bool accessPlayer = false;
            if(player != null && player.gameObject.activeSelf){
                accessPlayer = true;
            }

            if (accessPlayer && Vector3.Distance(this.transform.position, player.position) <= maxFollowRadius) {
                if (stageNPC != STAGE.FOLLOW) {
                    stageNPC = STAGE.FOLLOW;
                }
                yield return new WaitForSeconds(0.5f);
            }
            else 
            {
                if (OnLostTargetToMainPlayer != null && OnLostTargetToMainPlayer.GetPersistentEventCount() > 0)
                {
                    OnLostTargetToMainPlayer.Invoke(gameObject);
                }

                // Polls once per second until the player is in range, even if inactive, then
                // raises OnTargetToMainPlayer. The outer loop sets FOLLOW on its next pass if the
                // player is active.
                while (true) 
                {  
                    if (stageNPC != STAGE.LOST)
                    {
                        stageNPC = STAGE.LOST;
                    }
                    if(!player){
                        player = FindPlayer();
                    }
                    if(player && !player.gameObject.activeSelf)
                    {
                        yield return new WaitForSeconds(1);   // ожидание игрока жертвой
                    }
                    if (player && Vector3.Distance(transform.position, player.position) <= maxFollowRadius) {
                        if (OnTargetToMainPlayer != null && OnTargetToMainPlayer.GetPersistentEventCount() > 0)
                        {
                            OnTargetToMainPlayer.Invoke(gameObject);
                        }
                        break;
                    }
                    yield return new WaitForSeconds(1);
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    private Transform FindPlayer()
    {
        var found = GameObject.FindObjectOfType<CharParameters_Kostil>();
        return found ? found.transform : null;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 1, 0, 1.0f);
        Gizmos.DrawWireSphere(transform.position, startFollowRadius);

        Gizmos.color = new Color(1, 0, 0, 1.0f);
        Gizmos.DrawWireSphere(transform.position, maxFollowRadius);
    }
}
