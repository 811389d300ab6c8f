// Stand-in for the Twitter plug-in's TwitterSettings asset (global namespace): the app's consumer key and secret.
using UnityEngine;

public class TwitterSettings : ScriptableObject
{
    public string CONSUMER_KEY;
    public string CONSUMER_SECRET;
}
