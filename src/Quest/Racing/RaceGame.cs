using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Quest.Racing
{
	/// <summary>
	/// Класс гонки
	/// </summary>
	public class RaceGame : MonoBehaviour
	{
		[System.Serializable]
		public class RaceEvents : UnityEvent<bool>
		{
		}

		/// <summary>
		/// Set in Awake; other scripts read it from OnEnable, so this Awake must run before theirs.
		/// </summary>
		public static RaceGame instance; //Сразу задать ссылку на класс управления гонками
		
		public GameObject goCheckPoints; //Ссылка на объект с точками пути
		public AudioSource audioSource; //Ссылка на аудиоисточник
		public AudioClip speedUp; //Звук прохода точек на пути
		public GameObject[] carsInRace; //Список машин участвующих в гонках
		public RaceEvents OnEndRace = new RaceEvents();

		public UnityEvent OnStartRace;

		[SerializeField]
		private Text _positionText; // Ссылка на текст позиции

		[SerializeField]
		private float _positionTextUpdateFrequency = 1f;

		private float _nextUpdate = 0f; // Время следующего обновления текст позиции

		private bool started = false; //Флаг начала гонки
		private GameObject carFirst = null; //Ссылка на объект первой машины
		public bool needToFinish = true; // Нужно ли завесить квест.

	    private Transform _targetCar;

		/// <summary>
		/// Next checkpoint sibling index the player's car must reach; AI cars keep their own
		/// counter in CarRacing.
		/// </summary>
		int _indexPoinInPath;

        private void Awake()
        {
            instance = this;
        }

		void Start()
		{
			GetCheckPoint.OnEvenetTriggerEnter.AddListener(OnEventTriggerEnter);

		    var camera = Camera.main.GetComponentInParent<RCC_Camera>();
			if (camera.enabled && camera.playerCar != null)
			{
				_targetCar = camera.playerCar;
			}
		}

		void OnDestroy()
		{
			GetCheckPoint.OnEvenetTriggerEnter.RemoveListener(OnEventTriggerEnter);
		}

		void OnEnable()
		{
			TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
			TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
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
			if (started)
			{
				_positionText.gameObject.SetActive(true);
				
				// Positions are recalculated at most once per _positionTextUpdateFrequency
				// seconds, not every frame.
				if (_nextUpdate < Time.time)
				{
					UpdatePositions();
					_nextUpdate = Time.time + _positionTextUpdateFrequency;
				}
			}
			else
			{
				_positionText.gameObject.SetActive(false);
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

		private void UpdatePositions()
		{
			Transform nextWayPoint = null;
			// The first enabled collider under the checkpoint root marks the player's next point,
			// since passed points have their colliders disabled.
			foreach (var item in goCheckPoints.GetComponentsInChildren<Collider>())
			{
				if (item.enabled)
				{
					nextWayPoint = item.transform;
					break;
				}
			}

			if (nextWayPoint == null)
			{
				return;
			}

			var playerPosition = 1;

			foreach (var car in carsInRace)
			{
				var carRacing = car.GetComponent<RCC_AICarController>();

				var target = carRacing.target;
				// An AI car aiming at a later point than the player is counted as ahead; at the
				// same point the nearer car is counted ahead.
				if (target.GetSiblingIndex() > nextWayPoint.GetSiblingIndex())
				{
					playerPosition++;
				}
				else if (target.GetSiblingIndex() == nextWayPoint.GetSiblingIndex() && _targetCar != null)
				{
					if ((_targetCar.position - nextWayPoint.transform.position).magnitude >
						(car.transform.position - nextWayPoint.transform.position).magnitude)
					{
						playerPosition++;
					}
				}
			}

			// Shown as position over total, with the player counted as one extra car. Example: 2
			// cars ahead of 3 gives "3/4".
			_positionText.text = $"{playerPosition}/{carsInRace.Length + 1}";
		}

		//Checks the participation of a machine in the race
		bool CheckCars(GameObject car)
		{
		    if (_targetCar == null)
		    {
		        return false;
		    }

			if (car == _targetCar.gameObject)
			{
				return true;
			}

			foreach (var item in carsInRace)
			{
				if (car == item)
				{
					return true;
				}
			}

			return false;
		}

		void OnEventTriggerEnter(GetCheckPoint getWayPoint, GameObject car, MeshRenderer meshRenderer)
		{
			// Triggers before start, or from cars outside the race, are ignored.
			if (!started || !CheckCars(car))
				return;

			var isPlayerCar = car.transform == _targetCar;

			// _indexPoinInPath
			if (isPlayerCar)
			{
				var wayPoint = getWayPoint.transform;
				// The player's car must hit checkpoints strictly in order; any other checkpoint is
				// ignored.
				if (wayPoint.parent ==goCheckPoints.transform && wayPoint.GetSiblingIndex() == _indexPoinInPath)
				{
					_indexPoinInPath++;
				}
				else
				{
					return;
				}
			}


			var flagFinish = getWayPoint.isFinishPoint;
			if (!isPlayerCar && flagFinish) //Если машина не игрока и прошла сквозь финиш
			{
				var carStop = car.GetComponent<CarStop>();
				if (!carStop)
				{
					car.AddComponent<CarStop>(); //Включить авто торможение в конце пути
				}
			}
			{
				if (isPlayerCar)//Если машина игрока
				{
					audioSource.PlayOneShot(speedUp); //Проиграть звук
					meshRenderer.enabled = false;
					// The passed point is hidden and its collider disabled, so it cannot fire
					// again and the next enabled collider becomes the new target.
					getWayPoint.GetComponent<Collider>().enabled = false;
					getWayPoint.GetComponent<IndicateObjOnMap>().enabled = false;

					var size = getWayPoint.transform.parent.childCount;
					var indexWayPoint = getWayPoint.transform.GetSiblingIndex();
					var nextWayPointIndex = indexWayPoint + 1;

					if (nextWayPointIndex < size)
					{
						var nextWayPoint = getWayPoint.transform.parent.GetChild(nextWayPointIndex);
						if (nextWayPoint.GetComponent<MeshRenderer>() != null)
						{
							nextWayPoint.GetComponent<MeshRenderer>().enabled = true;
						}
						else
						{
							nextWayPoint.GetComponentInChildren<MeshRenderer>().enabled = true;
						}

						nextWayPoint.GetComponent<SphereCollider>().enabled = true;
						nextWayPoint.GetComponent<IndicateObjOnMap>().enabled = true;

						// The point after the next one is shown on the map only, without its mesh
						// or collider, as a preview.
						if (nextWayPointIndex < size - 1)
						{
							var withoutIndicationWayPoint = getWayPoint.transform.parent.GetChild(nextWayPointIndex + 1);
							withoutIndicationWayPoint.GetComponent<IndicateObjOnMap>().enabled = true;
						}
					}
				}
			}

			//Если данная точка (куб) была последней и первая машина еще небыла выявлена то 
			//записать данную машину как получивщую первое место
			if (flagFinish && !carFirst)
			{
				carFirst = car;
			}

			// Если данная точка (куб) была последней
			if (flagFinish && isPlayerCar)
			{
				// и первая машина совпадает с автомобилем игрока то поздравить его о победе
				if (carFirst == car)
				{
					Winner();
				}
				else //в противном случае выдать сообщение о проигрыше
				{
					GameOver();
				}
			}
		}

		/// <summary>
		/// Игрок победил
		/// </summary>
		public void Winner()
		{
			// When needToFinish is false, winning ends the race but does not complete the quest.
			OnEndRace.Invoke(true);
			if (needToFinish)
			{
				GetComponent<BaseQuest>().Completed(true);
			}
		}

		/// <summary>
		/// Гонщик победил выводим сообщение о проигрыше
		/// </summary>
		public void GameOver()
		{
			started = false;
			OnEndRace.Invoke(false);
			GetComponent<BaseQuest>().Completed(false);
		}
		
		/// <summary>
		/// Запуск гонки
		/// </summary>
		public void StartRacing()
		{
			OnStartRace.Invoke();
			started = true;
		}
	}
}
