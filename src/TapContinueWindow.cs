/*
 * Provides a continue panel that freezes game time once it starts and resumes it when ClosePanel
 * destroys it. The offer controller writes the bonus counts into its text fields.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TapContinueWindow : MonoBehaviour
{
    public static TapContinueWindow Instance;

    public Text countAid;
    public Text countEnergy;

   
    // Use this for initialization
    void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }

        Time.timeScale = 0;
        
    }

    
    public void ClosePanel()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
