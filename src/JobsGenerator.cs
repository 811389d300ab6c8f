/*
 * Runs a loop of timed jobs and keeps a persistent player rating. Awake turns its child objects
 * into spawn points and loads the saved rating. Update counts down the active job and takes a
 * point off the rating when time runs out. With no job active, it advances an idle timer and
 * spawns a new job once that timer passes the interval. Complete gives a point back, and a
 * finished rewarded ad halves a negative rating.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JobsGenerator : MonoBehaviour {

	/// <summary>
	/// Spawn positions taken from the child transforms in Awake, before those children are
	/// destroyed.
	/// </summary>
	Vector3[] points;
    public static JobsGenerator inst = null;

	/// <summary>
	/// Seconds of idle time, with no job active, needed before the next job spawns.
	/// </summary>
	float interval = 50;
	/// <summary>
	/// Starts above interval, so the first Update resets it to 0 and spawns a job straight away.
	/// </summary>
	float timer = 95;

    /// <summary>
    /// Full job duration in seconds; progress.fillAmount is the remaining time divided by this
    /// value.
    /// </summary>
    float timeForJob = 200;
    float timeForJobCur = 200;

    public Transform messageDestrEnems;
    public Transform messageRatingProblem;
    public Image progress;

    public Text ratingText;

    public Transform[] prefs;


    public Image imageRat;
    public Sprite goodRat, badRat;

    Transform curJob; 

    public static int rating = 0;

    void Awake()
    {
        inst = this;
        points = new Vector3[transform.childCount];
        Transform[] ttt = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            points[i] = transform.GetChild(i).position;
            ttt[i] = transform.GetChild(i);
        }
        // The children are collected first and destroyed afterwards, so the loop above reads every
        // child before any is removed.
        for (int i = 0; i < ttt.Length; i++) Destroy(ttt[i].gameObject);

        SetRating(PlayerPrefs.GetInt("SuperManRating"));
    }

    /// <summary>
    /// Every change to the rating is saved to PlayerPrefs at once, and the UI is updated only when
    /// ratingText is assigned.
    /// </summary>
    void SetRating(int i)
    {
        rating = i;
        PlayerPrefs.SetInt("SuperManRating",rating);
        if (ratingText == null) return;
        ratingText.text = "" + rating;
        if (rating < 0)
        {
            imageRat.sprite = badRat;
            ratingText.color = new Color(1, 0, 0, 1);
        }
        else
        {
            imageRat.sprite = goodRat;
            ratingText.color = new Color(0, 1, 0, 1);
        }
    }
    /// <summary>
    /// Clearing curJob stops the countdown in Update and lets the idle timer run again before the
    /// next job.
    /// </summary>
    public void Complete()
    {
        curJob = null;
        messageDestrEnems.gameObject.SetActive(false);
        SetRating(rating+1);
    }
	void Update(){

        if(curJob != null)
        {
            timeForJobCur -= Time.deltaTime;
            progress.fillAmount = timeForJobCur / timeForJob;
        }

        // curJob is not set to null here; Unity's equality check treats the destroyed job as null
        // from the next frame, which lets the idle timer resume.
        if (timeForJobCur < 0 && curJob != null)
        {
            // destroy enems message!
            Destroy(curJob.gameObject);
            messageDestrEnems.gameObject.SetActive(false);
            SetRating(rating - 1);
        }

		// When timer exceeds interval, it resets and control falls through to spawn a job;
		// otherwise the method returns, and the timer only advances while no job exists.
		if( timer > interval ){
            timer = 0;
		} else {
            if(curJob == null)
            	timer += Time.deltaTime;
        	return;
		}
        // create job!
        timeForJobCur = timeForJob;
        int ww = Random.Range(0, 2);
        if (ww == 0) ww = 1; // destroy is not enable!
        if (ww == 0)
        {
            messageDestrEnems.GetComponent<Text>().text = "Destroy Enemie";
            curJob = Instantiate(prefs[ww], points[Random.Range(0, points.Length - 1)], new Quaternion()) as Transform;
        }
        if(ww == 1)
        {
            messageDestrEnems.GetComponent<Text>().text = "Stop The Car!";
            CarWayPoint[] cws = FindObjectsOfType<CarWayPoint>();
            CarWayPoint w = cws[UnityEngine.Random.Range(0, cws.Length - 1)];
            // The car spawns at a random CarWayPoint, faces that point's first linked waypoint and
            // is given a speed of 10 along its forward direction.
            curJob = Instantiate(prefs[ww], w.transform.position, new Quaternion()) as Transform;
            curJob.LookAt(w.list_otm[0].transform.position);
            curJob.GetComponent<Rigidbody>().velocity = curJob.forward*10;
        }
        messageDestrEnems.gameObject.SetActive(true);
        progress.fillAmount = timeForJobCur / timeForJob;
	}

    public void PromoLook(){
        if (AdsManager.Instance != null)
            AdsManager.Instance.ShowRewardedVideo(PromoLookCompleted);
    }


    void PromoLookCompleted(){
        // Integer division rounds toward zero, so a rating of -5 becomes -2.
        if (rating < 0) SetRating(rating / 2);
        MediatorUnityAnalytics.ShowRewardedVideo();
        messageRatingProblem.gameObject.SetActive(false);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Wipes all saved preferences, the rating included, and reloads the first scene.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
    }
}
