/*
 * Each frame decides which interaction buttons PlayerState shows for this character. While seated
 * in a car, the car button stays on and the pick-up button off. While carrying an object, the car
 * button turns off and the pick-up button is left as it was. Otherwise it first updates the
 * pick-up button, then turns the car button on for a StayCar within 3.5 units or a qualifying RCC
 * car, and off when neither is found or _canSitInCar is false.
 */
using UnityEngine;
using Quest.Racing;
using UnityStandardAssets.Characters.ThirdPerson;

public class CarDetecting : MonoBehaviour
{

	private Transform m_transform;
    private GTAThirdPersonCharacter _character;

	[SerializeField]
	private bool _canSitInCar = true;

    // Use this for initialization
    void Start()
    {
        _character = GetComponent<GTAThirdPersonCharacter>();
    }

    // Use this for initialization
    void Awake()
    {
        m_transform = GetComponent<Transform>();


    }

    // Update is called once per frame
    void Update()
    {
        if (_character.SitInCarController != null)
        {
            PlayerState.Instance.isCarEnterBtnActive = true;
            PlayerState.Instance.isPickUpObjectBtnActive = false;
            return;
        }
        if (_character.PickUpObjectController != null)
        {
            PlayerState.Instance.isCarEnterBtnActive = false;
            return;
        }

        FindPickableObject();
		if(_canSitInCar)

		{
			Transform stayCarTransform = StayCar.CompareDistanceToCar (m_transform.position, 3.5f);
			if (stayCarTransform) {
				PlayerState.Instance.isCarEnterBtnActive = true;
				return;
			}
			Transform rccCarTransform = RCC_CarControllerV3.CompareDistanceToCar (m_transform.position, 3.5f);
			if (rccCarTransform) {
				// An RCC car counts only when it moves under 1 unit per second and has no
				// CarRacing on any parent. Moving cars and race cars leave the button off.
				if(rccCarTransform.GetComponentInParent<Rigidbody>().velocity.magnitude<1&&!rccCarTransform.GetComponentInParent<CarRacing>())
				{
				PlayerState.Instance.isCarEnterBtnActive = true;
				return;
				}
			}
		}
        PlayerState.Instance.isCarEnterBtnActive = false;
    }


    void FindPickableObject()
    {
        // The button goes on only for a pickable object within 3.5 units whose parent Rigidbody
        // moves under 1. The early return skips the reset below.
        if (_character != null && _character.CanPickUpObjects)
        {
            Transform pickableObjectTransform = PickableObject.CompareDistanceToPickableObjects(m_transform.position, 3.5f);
            if (pickableObjectTransform)
            {
                if (pickableObjectTransform.GetComponentInParent<Rigidbody>().velocity.magnitude < 1)
                {
                    PlayerState.Instance.isPickUpObjectBtnActive = true;
                    return;
                }
            }
        }
        PlayerState.Instance.isPickUpObjectBtnActive = false;
    }






}
