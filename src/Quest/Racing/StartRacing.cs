using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quest.Racing
{
	/// <summary>
	/// Класс обратного отсчета до начала гонки
	/// </summary>
	public class StartRacing : MonoBehaviour
	{
        public int timeToStart = 5;//Время до старта
        public Text textTime;//Время до старта
		public Transform textTimePosition;
		public Vector3 textTimeScale;
		private float lastTime;//Время обратного отсчета

		public AudioSource audioSource; //Ссылка на аудиоисточник
		public AudioClip startTickSound;//Звук начала гонки
		public AudioClip finalTickSound;//Звук последнего отчета

		public GetCheckPoint firstGetCheckPoint;//Ссылка на первый чекпоинт

		public Action OnStarted;//Событие старта обратного отсчета

		public Transform exactCar;

		private bool _subScribe;

		private bool _isStarting;

		private float lastTimeOnTriggerStay;

		private Transform _targetCar;

		private Rigidbody _frozenBody;

		void Awake()
		{
			if (!_subScribe && TrafficEventMaster.Instance)
			{
				_subScribe = true;
				TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
			}
		}

		void Start()
		{
		}

		void OnDisable()
		{
			if (TrafficEventMaster.Instance)
			{
				TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
			}
		}

		void Update()
		{
			lastTime += Time.deltaTime;
			//Если время обратного отсчета подошло к концу
			if (lastTime >= 1f)
			{
				lastTime = 0;

				// Every tick but the last plays the start sound; the final tick, when timeToStart
				// is 1, plays the final sound.
				if (timeToStart > 1)
				{
					audioSource.PlayOneShot(startTickSound);
				}
				else
				{
					audioSource.PlayOneShot(finalTickSound);
				}

				//Уменьшить обратный отсчет
				timeToStart--;
				textTime.text = timeToStart.ToString();

				// At zero the car is released and the race starts before the first checkpoint is
				// shown, so no checkpoint is active earlier.
				if (timeToStart == 0)
				{
					//Запуск гонки
					enabled = false;
					EnableMovingCar();
					RaceGame.instance.StartRacing();
					firstGetCheckPoint.GetComponentInChildren<MeshRenderer>().enabled = true;
					firstGetCheckPoint.GetComponent<IndicateObjOnMap>().enabled = true;
					firstGetCheckPoint.GetComponent<SphereCollider>().enabled = true;
					GetComponentInChildren<MeshRenderer>().enabled = false;
					// The component is destroyed at once; the lines below still run in this call,
					// and OnStarted subscribers are called after it.
					DestroyImmediate(this);
					//Если было подписка на событие старта 
					if (OnStarted != null)
					{
						//то вызвать её
						OnStarted();
					}

					textTime.text = string.Empty;
					textTime.rectTransform.localPosition = textTimePosition.GetComponent<RectTransform>().localPosition;
					textTime.rectTransform.localScale = Vector3.one;
				}
			}
		}

        void FindPlayerCar()
        {
            var camera = Camera.main.GetComponentInParent<RCC_Camera>();
            if (camera.enabled && camera.playerCar != null)
            {
                _targetCar = camera.playerCar;
            }
        }

		//Определяет срабатывание стартового триггера
		//Запускает обратный отсчет до старта
		void OnTriggerStay(Collider other)
		{
            // Handled at most once per second, however often the trigger reports.
            if ((Time.time - lastTimeOnTriggerStay) < 1.0f)
            {
                return;
            }

            lastTimeOnTriggerStay = Time.time;

			if (_isStarting)
			{
				return;
			}

			// The countdown starts only when the object in the trigger is at rest: every velocity
			// axis within 0.05.
			var velocity = other.GetComponentInParent<Rigidbody>().velocity;
			if (Mathf.Abs(velocity.x) > 0.05f || Mathf.Abs(velocity.y) > 0.05f || Mathf.Abs(velocity.z) > 0.05f)
			{
				return;
			}

		    // Set only when the player's car begins the countdown, so other bodies do not use up
		    // the start.

            FindPlayerCar();

			if (!_subScribe && TrafficEventMaster.Instance)
			{
				_subScribe = true;
				TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
				TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
			}
            
            // Counts only when the collider's root is the player's car, found through the RCC
            // camera or the car events.
            if (other.transform.root == _targetCar)//Если триггер прошла машина игрока
            {
                // With no exactCar any player car can start; otherwise only that car can.
                if (exactCar == null)
                {
                    _isStarting = true;
                    GetComponent<IndicateObjOnMap>().enabled = false;
                    enabled = true;
                    // The player's car is made kinematic, so it stays frozen until the countdown
                    // ends.
                    DisableMovingCar();
                    textTime.text = timeToStart.ToString();
                    textTime.enabled = true;
                }
                else if (_targetCar == exactCar)
                {
                    _isStarting = true;
                    GetComponent<IndicateObjOnMap>().enabled = false;
                    enabled = true;
                    DisableMovingCar();
                    textTime.text = timeToStart.ToString();
                    textTime.enabled = true;
                }
			}
		}

		/// <summary>
		/// Игрок взял машину
		/// </summary>
		/// <param name="charLife"></param>
		/// <param name="carLife"></param>
		private void OnGetInTheCar(CharLife charLife, CarLife carLife)
		{
			if (charLife.gameObject.tag == "Player")
			{
				_targetCar = carLife.transform;
			}
		}

		/// <summary>
		/// Игрок вышел из машины
		/// </summary>
		/// <param name="charLife"></param>
		/// <param name="carLife"></param>
		private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
		{
			if (charLife.gameObject.tag == "Player")
			{
				_targetCar = null;
			}
		}

        private void DisableMovingCar()
        {
            _frozenBody = _targetCar.GetComponent<Rigidbody>();
            _frozenBody.isKinematic = true;
        }

		private void EnableMovingCar()
		{
		    _frozenBody.isKinematic = false;
		}
    }
}
