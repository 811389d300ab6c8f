/*
 * Plays a comic sequence on start: it stops the music object found by name, pauses time and
 * advances a page on each left click. After the last page, it stores a shown flag in PlayerPrefs,
 * resumes time and music and destroys itself. A stored flag ends the sequence straight from Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixScript : MonoBehaviour
{
    public GameObject back;
    public Image comixImage;
    public Text comixText;
    public Sprite[] comixSprites;
    public string[] comixTexts;
    private int currentComixID = 0;
    private AudioSource aS;

    private bool comixShown = false;

    void Start()
    {
        aS = GameObject.Find("MMusic").GetComponent<AudioSource>();
        aS.Stop();
        Time.timeScale = 0f;
        LoadComix();
        if(comixShown)
        {
            EndComix();
        }
        
        // Starting at -1 lets NextComix show index 0; with three sprites, the fourth call reaches
        // 3 and ends. Each shown index also needs a comixTexts entry.
        currentComixID = -1;
        NextComix();
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            NextComix();
        }
    }

    void SaveComix()
    {
        int temp = (comixShown) ? 1 : 0;
        PlayerPrefs.SetInt("ComisShown", temp);
    }

    void LoadComix()
    {
        comixShown = (PlayerPrefs.GetInt("ComisShown", 0) == 1) ? true : false;
    }

    void NextComix()
    {
        currentComixID++;
        if(currentComixID >= comixSprites.Length)
        {
            EndComix();
            return;
        }

        comixImage.sprite = comixSprites[currentComixID];
        comixText.text = XLocalization.Get(comixTexts[currentComixID]);
    }

    void EndComix()
    {
        comixShown = true;
        SaveComix();

        Time.timeScale = 1f;
        aS.Play();
        Destroy(gameObject);
    }

    public void ShowComix()
    {
        back.SetActive(true);
    }
}
