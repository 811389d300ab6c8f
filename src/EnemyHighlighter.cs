/*
 * Moves a highlight to the current enemy's position plus _offset every frame and hides it when
 * there is no enemy. LeanTween makes the highlight pulse in a loop between its own scale and
 * _scalingMultiplier over _scalingTime.
 */
using UnityEngine;

public class EnemyHighlighter : MonoBehaviour {
  [SerializeField]
  private Transform _highlight;

  private Transform _transform;
  [SerializeField]
  private Vector3 _offset = Vector3.zero;
  [SerializeField]
  private float _scalingMultiplier = 1.1f;
  [SerializeField]
  private float _scalingTime = 1f;

  private void Awake() {
    _transform = transform;
  }
  // Use this for initialization
  void Start () {
    LeanTween.scale(_highlight.gameObject, Vector3.one * _scalingMultiplier, _scalingTime).setEase(LeanTweenType.linear).setLoopPingPong();
  }
	
	// Update is called once per frame
	void Update () {
    // Without a controller the highlight keeps its last state and position.
    if (!FightningController.Instance) return;
    if (!FightningController.Instance.CurrentEnemy) {
      _highlight.gameObject.SetActive(false);
      return;
    }
    _highlight.gameObject.SetActive(true);
    _transform.position = FightningController.Instance.CurrentEnemy.transform.position + _offset;
	}
}
