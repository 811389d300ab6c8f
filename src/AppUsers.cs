/*
 * Registers the player as a user of the app, kept across scenes; a second copy removes itself.
 * An e-mail registration is kept in PlayerPrefs and counts from then on. A Facebook registration
 * succeeds when the Facebook log-in does, and is kept as well.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class AppUsers : MonoBehaviour
{
    const string EmailKey = "AppUserEmail";
    const string FacebookKey = "AppUserFacebook";

    public static AppUsers Instance;

    public static bool IsRegistered
    {
        get { return !string.IsNullOrEmpty(PlayerPrefs.GetString(EmailKey, string.Empty)) || PlayerPrefs.GetInt(FacebookKey, 0) == 1; }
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
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, result => FBLoginResult(result, onSuccess, onFail));
    }

    void FBLoginResult(ILoginResult result, Action onSuccess, Action onFail)
    {
        bool success = !result.Cancelled && string.IsNullOrEmpty(result.Error);
        if (success)
        {
            PlayerPrefs.SetInt(FacebookKey, 1);
            PlayerPrefs.Save();
        }

        Action done = success ? onSuccess : onFail;
        if (done != null)
            done();
    }
}
