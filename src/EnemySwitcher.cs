/*
 * On a left mouse press, sphere-casts from the main camera through the cursor with radius
 * _touchRadius, up to 100 units on _mask. A hit whose parents have a CharLife and a
 * GTAThirdPersonCharacter, and no GTAThirdPersonUserControl, is added to the fight and made the
 * current enemy.
 */
using UnityEngine;

public class EnemySwitcher : MonoBehaviour {
  [SerializeField]
  private LayerMask _mask;
  [SerializeField]
  private float _touchRadius = 1f;
	
	// Update is called once per frame
	void Update () {
    if (FightningController.Instance == null) return;
    // With an empty enemy list, clicks are ignored entirely.
    if (FightningController.Instance.Enemies.Count == 0) return;
    if (Input.GetMouseButtonDown(0)) {
      //выбор
      RaycastHit hit;
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      if (Physics.SphereCast(ray, _touchRadius, out hit, 100f, _mask.value)) {
        // Characters driven by user input are excluded, so clicking the player does nothing.
        if (hit.collider.gameObject.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>() != null) return;
        if (hit.collider.gameObject.GetComponentInParent<CharLife>() == null) return;
        if (hit.collider.gameObject.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>() == null) return;
        // The character is added to the enemies first and only then selected as current.
        FightningController.Instance.AddEnemy(hit.collider.gameObject.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>());
        FightningController.Instance.SetCurrentEnemy(hit.collider.gameObject.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>());
      }
    }
  }
}
