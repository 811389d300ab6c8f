/*
 * Finds the TrafficEventMaster in the scene on first access and caches it. Its public Action
 * fields carry car damage, destruction, spawn and collision events, as well as characters getting
 * in and out of cars. EmptyCarsGenerator invokes OnCarSpawned, and NPCEventListener subscribes to
 * the in/out events.
 */
using UnityEngine;

public class TrafficEventMaster : MonoBehaviour {
  private static TrafficEventMaster instance;
  public static TrafficEventMaster Instance {
    get {
      if (instance == null) {
        instance = FindObjectOfType<TrafficEventMaster>();
      }

      return instance;
    }
  }
  public System.Action<CarLife, GameObject> OnCarDamaged;
  public System.Action<CarLife> OnCarDestroyed;
  public System.Action<CarLife> OnCarSpawned;
  public System.Action<CarLife, CarLife > OnCarCollision;
  public System.Action<CharLife, CarLife> OnGetInTheCar;
  public System.Action<CharLife, CarLife> OnGetOutTheCar;

}
