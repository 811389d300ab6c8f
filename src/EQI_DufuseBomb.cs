/*
 * Ends the quest item with success when a collider tagged Player enters this object's trigger.
 * Start resets the bomb timer to its maximum.
 */
using UnityEngine;

public class EQI_DufuseBomb : EventQuestItem  {
  [SerializeField]
  private GameObject _explosionPrefab;
  [SerializeField]
  private float _bombTimerMax = 120f;
  private float _bombTimerCurrent;
	// Use this for initialization
	void Start () {
    _bombTimerCurrent = _bombTimerMax;
	}

  void OnTriggerEnter(Collider other) {
    if (other.tag == "Player") {
      OnEnd(true);
    }
  }

  protected void OnEnd(bool result) {
    base.OnEnd(result);
  }
}
