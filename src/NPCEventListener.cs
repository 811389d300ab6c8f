/*
 * Subscribes its handlers to the NPC and traffic event masters in Start and removes them in
 * OnDestroy.
 */
using UnityEngine;

public class NPCEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
    // Start expects both masters to exist in the scene when it runs.
    NPCEventMaster.Instance.OnNPCSpawned += OnNPCSpawned;
    NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
    // These are plain Action fields, so += combines this handler with any already assigned.
    TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
    TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
  }

  /// <summary>
  /// Unsubscribing uses Instance and skips any master already gone when this object is
  /// destroyed.
  /// </summary>
  void OnDestroy() {
    if (NPCEventMaster.Instance != null) {
      NPCEventMaster.Instance.OnNPCSpawned -= OnNPCSpawned;
      NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
      NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
    }
    if (TrafficEventMaster.Instance != null) {
      TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
      TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
    }
  }


  void OnNPCDied(CharLife charLife) {
  }

  void OnNPCDamaged(CharLife charLife, GameObject source) {
  }

  void OnNPCSpawned(CharLife charLife) {
  }

  void OnGetInTheCar(CharLife charLife, CarLife carLife) {
  }

  void OnGetOutTheCar(CharLife charLife, CarLife carLife) {
  }
}
