/*
 * Links this quest item's end to the end of the BaseQuest on the same GameObject.
 */
using UnityEngine;

public class EQI_BaseQuestAdapter : EventQuestItem  {
  [SerializeField]
  private BaseQuest _baseQuestForAdapter;
  // Use this for initialization
  void Start () {
    _baseQuestForAdapter = GetComponent<BaseQuest>();
    _baseQuestForAdapter.OnEndBaseQuest += OnEnd;
	}

}
