using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

// Класс - подсказок, навешивается на то что хотим подсказывать и в него закидывается сообщения ID - захардкоданы, 
// Большинство сообщений из JSON в /Resources с ID, их надо будет добавлять самим, иказанное место срабатывания может быть неверным, то есть важно место куда навешиваем этот класс.

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class Hint : MonoBehaviour
{
    [System.Serializable]
    public class EventHint : UnityEvent<Hint> { }

    public MiniMapMark[] marks;
    public string messageID;                        // RU-язык, где написанно все в JSON-файле + заранее добавленный ID
    public EventHint OnShow;
    public EventHint OnHide;
    public float delay = 10f;                       // Свое время на прочтение подсказки, после этого автоматичсекий скроет себя

    protected int countShowing = 1;                 // кол-во показов, по дефолту 1, больше не выскочит, только перезагрузка

    private Text text;                              // само слово (сообщение), предел символов заранее нужно считать
    private static float lastTime;                  // Счетчик секунд
    /// <summary>
    /// Shared queue and current hint for all Hint instances, so only one hint is on screen at a
    /// time.
    /// </summary>
    private static List<Hint> listHints = new List<Hint>();
    private static Hint currentHint = null;
    private bool isBlokingShowing;                  // Блокировка следующего показа сообщения, по умолчанию, если нет активных подсказок, то идет 30 секундная блокировка
    private float blockingTime;                     // Время блокировки
    protected Image imagePanel;                     // Картинка (панель) с которой ассоциируется данная подсказка

    private BarBlinking barBlinking;

    /// <summary>
    /// Closes the hint for good: countShowing 0 makes later Show calls do nothing.
    /// </summary>
    public void OnClickBtnHideMessage()
    {
        if (currentHint == this)
        {
            countShowing = 0;                       // Больше не покажется
            // lastTime is shared by all hints, so it is reset for whichever hint shows next.
            lastTime = 0;                           // Сбросить счетчки одной общей подсказки
            text.enabled = false;                   // Скрыть текст
            OnHide.Invoke(this);
            SetStateMiniMapsMark(false);
            currentHint = null;
            isBlokingShowing = true;               // Заблокировать на 30 сек.
            imagePanel.enabled = false;             // Скрыть Sprite за текстом
        }
    }

    protected void Awake()
    {
        text = GetComponent<Text>();
    }

    protected void Start()
    {
        text = GetComponent<Text>();
        imagePanel = transform.parent.GetComponent<Image>();
        // Each Hint adds its own BarBlinking to the life indicator, so several instances may run
        // on it; throws if no LifeIndicator exists.
        barBlinking = FindObjectOfType<LifeIndicator>().gameObject.AddComponent<BarBlinking>();
        barBlinking.OnChangeColor.AddListener(OnChangeColorBarHealth);
    }

    protected void OnDestroy()
    {
        barBlinking.OnChangeColor.RemoveListener(OnChangeColorBarHealth);
    }

    /// <summary>
    /// Mirrors the health bar's blink alpha onto this hint's panel and text while the panel is
    /// visible.
    /// </summary>
    private void OnChangeColorBarHealth(Color barColor)
    {
        if (imagePanel.enabled)
        {
            Color colorImagePanel = imagePanel.color;
            colorImagePanel.a = barColor.a;
            imagePanel.color = colorImagePanel;

            Color colorText = text.color;
            colorText.a = barColor.a;
            text.color = colorText;
        }
    }

    protected void Update()
    {
        if (isBlokingShowing)
        {
            blockingTime += Time.deltaTime;
            // After a hint hides, this instance is blocked from being picked from the queue for 30
            // seconds.
            if (blockingTime >= 30f)
            {
                blockingTime = 0f;
                isBlokingShowing = false;
            }
        }
        else
        {
            if (currentHint == this)
            {
                lastTime += Time.deltaTime;
                if (lastTime >= delay)
                {
                    lastTime = 0f;
                    text.enabled = false;
                    OnHide.Invoke(this);
                    SetStateMiniMapsMark(false);
                    currentHint = null;
                    isBlokingShowing = true;
                    imagePanel.enabled = false;
                }
            }
            // Any hint's Update may dequeue the next one, so the queue keeps moving even if the
            // finished hint is blocked.
            if (currentHint == null && listHints.Count > 0)
            {
                foreach (var item in listHints)
                {
                    // Skips destroyed entries and hints still in their blocking period.
                    if (item && item.isBlokingShowing == false)
                    {
                        currentHint = item;
                        currentHint.QueueShow();
                        // Removing inside foreach is allowed only because the loop breaks right
                        // after.
                        listHints.Remove(currentHint);
                        break;
                    }
                }
            }
        }
    }

	

    // Показывает подсказку на экран, управляется нажатиями (условия и тригеры) на игроке
    private void QueueShow()
    {
        imagePanel.enabled = true;
        text.text = XLocalization.Get(this.messageID);  // Ставим локализованное значение
        text.enabled = true;                            // Делаем видимым сообщение
        SetStateMiniMapsMark(true);
        OnShow.Invoke(this);
    }

    // Прием сообщения из класса - заказчика, для показа, оно будет оттображено если нет активных подсказок, 
    // если есть, помещается в очередь, так же существует и блокировка, что запрещает кричать в центре экрана всеми сообщениями.
    public void Show()
    {
        // Each Show consumes one showing; with the default of 1 a hint is queued only once.
        if (countShowing > 0)
        {
            countShowing--;
            listHints.Add(this);
        }
    }


    private void SetStateMiniMapsMark(bool state)
    {
        foreach (var item in marks)
        {
            item.migaet = state;
        }
    }
}
