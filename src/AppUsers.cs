/*
 * Registers the player as a user of the app, kept across scenes; a second copy removes itself.
 * An e-mail registration is kept in PlayerPrefs and counts from then on. A Facebook registration
 * succeeds when the Facebook log-in does.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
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
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, result =>
        {
            Action done = result.Cancelled || !string.IsNullOrEmpty(result.Error) ? onFail : onSuccess;
            if (done != null)
                done();
        });
    }
}
