using UnityEngine;
using UnityEngine.UI;

namespace Quest.Racing
{
	/// <summary>
	/// Класс таймера, отрисовывает доступное время в секундах
	/// </summary>
	public class RaceTimer : MonoBehaviour
	{
		public Text text; //Ссылка на текстовое поле

		public float timeInSeconds = 100f;//Начальное значение таймера в секуднах

		private float currentTime;
        private float lastTime;//Последнее значение таймера

		private string stringTime; //Строчное представление таймера в формате (минуты)::(секунды)

		private bool isActiveTimer;

		private void OnEnable()
        {
            RaceGame.instance.OnStartRace.AddListener(OnStartRacing);
            RaceGame.instance.OnEndRace.AddListener(OnStopRacing);
        }

        private void OnDisable()
        {
            RaceGame.instance.OnStartRace.RemoveListener(OnStartRacing);
            RaceGame.instance.OnEndRace.RemoveListener(OnStopRacing);
        }

        void Awake()
		{
			text = GetComponent<Text>();
		}

		void Start()
		{
			// Splits the limit into minutes and seconds. Example: 100 gives 1 and 40.
			var minutes = (int)(timeInSeconds / 60);
			var seconds = timeInSeconds - (minutes * 60);
			//Визуализация таймера (начальное состояние)
			text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
		}

		void Update()
		{
			if (isActiveTimer)
			{
				lastTime += Time.deltaTime;
				// Counts down whole seconds; the extra time past 1 is dropped when lastTime resets
				// to 0.
				if (lastTime >= 1)
				{
					lastTime = 0;
					//Уменьшить отображение времени
					timeInSeconds--;
					//Расчет минут и секунд
					var minutes = (int) (timeInSeconds / 60);
					var seconds = timeInSeconds - (minutes * 60);
					//Визуализация таймера
					text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
					//Если таймер закончил обратный отсчет
					if (timeInSeconds <= 0)
					{
						//То дисквалифиваем все цели
						RaceGame.instance.GameOver();
					}
				}
			}
		}

		/// <summary>
		/// Запуск обратного отсчета
		/// </summary>
		public void OnStartRacing()
		{
			text.enabled = true;
			isActiveTimer = true;
		}

		/// <summary>
		/// Остановка обратного отсчета
		/// </summary>
		public void OnStopRacing(bool state)
		{
			// Stops the countdown for both a win and a loss.
			isActiveTimer = false;
		}
	}
}
