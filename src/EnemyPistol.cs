/*
 * Fires while the root Animator's KickHand flag is true. Every intr seconds it replays the sound,
 * shows the muzzle flash for 0.1 s, and raycasts 100 units along -right. A hit on a rigidbody
 * whose root has a CharLife deals 50 damage and spawns blood. Any hit rigidbody is pushed, and
 * hits that spawn no blood produce sparks.
 */
using UnityEngine;

public class EnemyPistol : MonoBehaviour {


  public Transform fire;
  public Transform sparks;
  public Transform blood;

  float t1;
  AudioSource aud;
  Animator antr;
  bool is_on;

  float intr = 0.5f;
  void Start () {
    antr = transform.root.GetComponent<Animator>();
    aud = GetComponent<AudioSource>();
  }

  void Update () {
    Switch(antr.GetBool("KickHand"));
    // t1 keeps counting while the weapon is off, so the first shot after switching on can fire on
    // the very next frame.
    t1 += Time.deltaTime;
    if (!is_on) return; 
    if (t1 > intr) {
      t1 = 0;

      // Stopping first restarts the clip from the beginning even if it is still playing.
      aud.Stop();
      aud.Play();

      fire.gameObject.SetActive(true);

      Invoke("FireOff", 0.1f);

      Transform effect = null;


      RaycastHit ht;
      Vector3 start = transform.position;
      if (transform.root.GetComponent<Rigidbody>()) {

        // The ray start moves along the firing direction by 1 plus speed / 5 units, so a root
        // moving at 10 units per second starts the ray 3 units ahead.
        start -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5f ;
      }
      Debug.DrawRay(start, -transform.right * 100);
      if (Physics.Raycast(start, -transform.right, out ht, 100f)) {

        if (ht.rigidbody != null) {
          if (ht.rigidbody.transform.root.GetComponent<CharLife>()) {
            ht.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50);
            effect = Instantiate(blood, ht.point, new Quaternion()) as Transform;
            Destroy(effect.gameObject, 0.5f);
          }
          if (ht.rigidbody != null) {
            // The push is a fixed 10000 along the firing direction, whether or not damage was
            // dealt.
            ht.rigidbody.AddForce((-transform.right * 1f).normalized * 10000f);
          }
          print("Udar");

        }
        // Sparks appear only when no blood was spawned, including hits on objects without a
        // rigidbody.
        if (effect == null) {
          effect = Instantiate(sparks, ht.point, new Quaternion()) as Transform;
          Destroy(effect.gameObject, 0.3f);
        }
      }
    }

  }

  void FireOff () {
    fire.gameObject.SetActive(false);
  }

  void Switch(bool bv) {
    // Only changes of the flag call On or Off.
    if (bv == is_on) return;
    if (bv) {
      On();
    }
    else {
      Off();
    }
  }

  void On () {
    is_on = true;
  }
  void Off () {
    is_on = false;
  }
}
