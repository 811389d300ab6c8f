/*
 * Finds the NPCEventMaster in the scene on first access and caches it. Instance stays null if none
 * exists. Its public Action fields carry NPC spawn, damage and death notifications.
 */
using UnityEngine;

public class NPCEventMaster : MonoBehaviour {
  private static NPCEventMaster instance;
  public static NPCEventMaster Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<NPCEventMaster>();
      }

      return instance;
    }
  }
  public System.Action<CharLife> OnNPCSpawned;
  public System.Action<CharLife, GameObject> OnNPCDamaged;
  public System.Action<CharLife> OnNPCDied;


}
