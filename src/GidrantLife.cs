/*
 * While a child FixedJoint exists, the hydrant stays intact. Once the joint is gone, the model is
 * destroyed 5 seconds later and the hose particle object is switched on. Once per second, the
 * whole object is shown or hidden by its distance from the main camera, with a 50-unit cutoff.
 */
using UnityEngine;

public class GidrantLife : MonoBehaviour {
  private FixedJoint _fixedJointGidrant;
  private Transform _gidrantModel;
  private Transform _gidrantHose;
  // Use this for initialization
  void Start () {
    _fixedJointGidrant = GetComponentInChildren<FixedJoint>();
    _gidrantModel = _fixedJointGidrant.transform;
    // Passing true lets the search find a hose that starts inactive.
    _gidrantHose = GetComponentInChildren<ParticleSystem>(true).transform;
    InvokeRepeating("SwitchByDistance", 0f, 1f);
  }

  void SwitchByDistance() {
    if (Vector3.Distance(transform.position, Camera.main.transform.position) > 50f) {
      gameObject.SetActive(false);
    } else {
      gameObject.SetActive(true);
    }
  }
  // Update is called once per frame
  void Update () {
    if (_fixedJointGidrant != null) {
      return;
    }
    if (_gidrantModel != null) {
      Destroy(_gidrantModel.gameObject, 5f); 
      // Clearing the reference makes the destroy-and-show step run only once.
      _gidrantModel = null;
      _gidrantHose.gameObject.SetActive(true);

    }
  }
}
