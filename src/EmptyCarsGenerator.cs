/*
 * Spawns every prefab at start and hides it through the base Generator. Each spawned car is turned
 * 10 degrees back around its own up axis, gets the base's extra index as its StayCar ID, and is
 * announced through TrafficEventMaster.OnCarSpawned.
 */
using UnityEngine;
using System.Collections;

public class EmptyCarsGenerator : Generator {
  protected override void Start() {
    base.Start();
    SpawnAndHideAllObjects(prefabs);
  }
  protected override Transform SpawnNewObject(Transform point, out bool isInstance) {
    int t = 0;
    Transform instance = base.SpawnNewObject(point, out t, out isInstance);
    instance.Rotate(instance.up, -10f, Space.Self);
    if (instance.gameObject.GetComponent<StayCar>()) {
      instance.gameObject.GetComponent<StayCar>().ID = t;
    }
    // The Action field is null when nothing has subscribed, so the check avoids invoking it.
    if (TrafficEventMaster.Instance.OnCarSpawned != null) {
      TrafficEventMaster.Instance.OnCarSpawned(instance.GetComponent<CarLife>());
    }

    return instance;
  }

  protected override IEnumerator SpawnObjects() {
    return base.SpawnObjects();
  }
  public override void StartGenerate() {
    base.StartGenerate();
  }
  public override void StopGenerate() {
    base.StopGenerate();
  }
}
