using UnityEngine;
using UnityEngine.UI;

// Убирает все картинки и текста, которые вешаеются снизу объекта при изменении Time.timeScale == 0 (паузе таймера)
public class TimeSkaleHider : MonoBehaviour
{
    private Image[] _images = new Image[0];

    private Text[] _texts = new Text[0];

    private Color[] _imageColors = new Color[0];

    private Color[] _textColors = new Color[0];

    private void Awake()
    {
        // Находим все модели GUI...
        _images = GetComponentsInChildren<Image>(true);
        _texts = GetComponentsInChildren<Text>(true);
        _imageColors = new Color[_images.Length];
        _textColors = new Color[_texts.Length];

        // Находим все цвета GUI...
        for (int i = 0; i < _images.Length; i++)
        {
            _imageColors[i] = _images[i].color;
        }

        for (int i = 0; i < _texts.Length; i++)
        {
            _textColors[i] = _texts[i].color;
        }
    }

    private void Update()
    {
        // Если timeScale - 0, то убираем все GUI...
        if (Time.timeScale == 0)
        {
            Hide();
        }
        // Если timeScale - нормальный или масштабирован, то возвращаем обратно...
        else
        {
            Show();
        }
    }

    // Убирает все модели GUI...
    private void Hide()
    {
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].color = new Color(0, 0, 0, 0);
        }

        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].color = new Color(0, 0, 0, 0);
        }
    }

    // Возвращает обратно все модели GUI...
    private void Show()
    {
        // Show runs every unpaused frame and writes the colours saved in Awake, so colour changes
        // made elsewhere on these elements are overwritten.
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].color = _imageColors[i];
        }

        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].color = _textColors[i];
        }
    }
}
