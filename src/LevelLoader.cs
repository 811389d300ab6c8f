/*
 * Loads scenes by name for LevelsManager and the menus. The scene loads in the background through
 * SceneManager, replacing the current one unless additive is set, and a LevelLoadingProgress
 * object shows the percentage on the text that reads "Loading...".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader
{
    static LevelLoader instance;

    public static LevelLoader Instance
    {
        get
        {
            if (instance == null)
                instance = new LevelLoader();
            return instance;
        }
    }

    public void LoadLevel(string sceneName, bool additive)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
        LevelLoadingProgress.async = async;
        GameObject go = new GameObject("LevelLoadingProgress");
        go.AddComponent<LevelLoadingProgress>();
    }
}
