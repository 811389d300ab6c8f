/*
 * Starts the fire sequence: a coroutine looks up the Player-tagged object once per second until
 * found. When that object enters this trigger as the root of the collider, the damage areas
 * activate and the quest helper reveals its NPCs. This point then deactivates itself, so it fires
 * only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireStartPoint : MonoBehaviour {
    public FireQuestHelper fireQuestHelper;
    public GameObject damageAreas;
    Transform player = null;
    Coroutine corutineFindPlayer;

    // Use this for initialization
    void Start () {
        corutineFindPlayer = StartCoroutine("FindPlayer");
    }

    private void OnDisable()
    {
        // Stops the player search when this object is deactivated, as happens after the trigger
        // fires.
        StopCoroutine(corutineFindPlayer);
    }

    IEnumerator FindPlayer()
    {
        while (true)
        {
            if (player== null)
            {
                GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
                if (playerObject != null)
                {
                    player = playerObject.transform;
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(player == col.transform.root){
            if(this.enabled == true){
                damageAreas.SetActive(true);
                GetComponent<SphereCollider>().enabled = true;
                GetComponent<MeshRenderer>().enabled = true;
                fireQuestHelper.SetActiveIndicators();
                this.gameObject.SetActive(false);
            }
        }
    }
}
