using UnityEngine;

public class ShotGunController : MonoBehaviour {

}
