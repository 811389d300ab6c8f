/*
 * Crossfades two mixer parameters, ActionVolume and NoActionVolume, according to cur_temp, which
 * the Space key toggles between 0 and 1. Both parameters start at -80 dB. Each frame the wanted
 * track is raised toward 0 first, and only once it has reached 0 is the other track lowered toward
 * -80.
 */
using UnityEngine;

public class MusicGenerator : MonoBehaviour {
    public UnityEngine.Audio.AudioMixerGroup action;
    public UnityEngine.Audio.AudioMixerGroup no_action;
    float cur_temp=0;
    float target_temp;
    float speed_change=0.1f;
	// Use this for initialization
	void Start () {
       action.audioMixer.SetFloat("ActionVolume", -80);
       action.audioMixer.SetFloat("NoActionVolume", -80);
    }
	
	// Update is called once per frame
	void Update () {
        float vol1;
        float vol2;
        if (cur_temp < 0.2f)
        {
           action.audioMixer.GetFloat("ActionVolume",out vol1);
            action.audioMixer.GetFloat("NoActionVolume", out vol2);
            if (vol2<0)
            {
                // The step is 80 × speed_change = 8 dB per second, so a full fade from -80 to 0
                // takes about 10 seconds.
                action.audioMixer.SetFloat("NoActionVolume", vol2 + 80 * Time.deltaTime * speed_change);
            }
            else
                if (vol1 > -80)
                {
                    action.audioMixer.SetFloat("ActionVolume", vol1 - 80 * Time.deltaTime * speed_change);
                }
        }
        else
        {
            action.audioMixer.GetFloat("NoActionVolume", out vol1);
            action.audioMixer.GetFloat("ActionVolume", out vol2);
            if (vol2 < 0)
            {
                action.audioMixer.SetFloat("ActionVolume", vol2 + 80 * Time.deltaTime * speed_change);
            }
            else
                if (vol1 > -80)
                {
                    action.audioMixer.SetFloat("NoActionVolume", vol1 - 80 * Time.deltaTime * speed_change);
                }
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (cur_temp == 0)
                cur_temp = 1;
            else
                cur_temp = 0;
        }
    }
    public void Set(float temp)
    {
        target_temp = temp;
    }
}
