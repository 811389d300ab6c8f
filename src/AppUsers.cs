/*
 * Registers the player as a user of the app, kept across scenes; a second copy removes itself.
 * An e-mail registration is kept in PlayerPrefs and counts from then on. The Facebook sign-in
 * service is not available, so a Facebook registration always fails.
 */
using System;
using UnityEngine;

public class AppUsers : MonoBehaviour
{
    const string EmailKey = "AppUserEmail";

    public static AppUsers Instance;

    public static bool IsRegistered
    {
        get { return !string.IsNullOrEmpty(PlayerPrefs.GetString(EmailKey, string.Empty)); }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoginEmailAndRegisterUser(string email, Action onSuccess, Action onFail)
    {
        PlayerPrefs.SetString(EmailKey, email);
        PlayerPrefs.Save();

        if (onSuccess != null)
            onSuccess();
    }

    public void LoginFBAndRegisterUser(Action onSuccess, Action onFail = null)
    {
        Debug.Log("[AppUsers] Facebook sign-in is not available");

        if (onFail != null)
            onFail();
    }
}
