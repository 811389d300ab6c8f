using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AttackControllAI : MonoBehaviour
    {
		private Animator anim;
		GTAThirdPersonCharacter linkThirdPersonCharacter;
		// Use this for initialization
		void Awake ()
		{
			linkThirdPersonCharacter = GetComponent<GTAThirdPersonCharacter>();
			anim = GetComponent<Animator>();
		}

		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
            // Machine-gun mode is forced on every frame, overriding anything else that clears the
            // flag.
            anim.SetBool("MachineGunMode", true);   
        }
    }
}
