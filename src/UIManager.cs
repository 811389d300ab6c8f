/*
 * Keeps a static list of canvases ordered by sortingOrder to decide which window is on top. On
 * startup it shrinks the main panel to make room for a bottom ad banner. SetToFront and Remove
 * rewrite sorting orders to 0..n-1 and update TopCanvas, which isTopWindow compares against.
 * Instance is found in the scene on first use and runs Remove's delayed recheck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIManager : MonoBehaviour
{

	private static UIManager instance = null;
	public static UIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UIManager> ();
			}
			return instance;
		}
	}

	public RectTransform bannerPanel;
	public RectTransform mainPanel;
	public RectTransform background;
	bool isResized = false;
	RectTransform canvas;

	public float ScreenSizeDelta
	{
		get
		{
			// Canvas units per screen pixel, taken from the root canvas's height.
			return canvas.sizeDelta.y / Screen.height;
		}
	}

	private static List<Canvas> canvases = new List<Canvas> ();
	public static List<Canvas> Canvases
	{
		get
		{
			return canvases;
		}
	}

	static Canvas topCanvas;
	public static Canvas TopCanvas
	{
		get
		{
			return topCanvas;
		}
		private set
		{
			topCanvas = value;
		}
	}

	void Awake ()
	{
		canvas = transform.root as RectTransform;
		// Running Update here lays out the banner before the first frame. isResized then limits
		// the layout to one pass, which is retried each frame while the banner can't be used.
		Update ();
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if (useBanner && !isResized)
		{
			mainPanel.pivot =new Vector2 ( 0.5f, 1f );
			mainPanel.sizeDelta = new Vector2(0, -bannerHeight);

			bannerPanel.pivot=new Vector2 (0.5f, 0f);
			bannerPanel.sizeDelta = new Vector2(0, bannerHeight);
			isResized = true;
		}
	}

	public float bannerHeight
	{
		get
		{
			float density = 1f;
			density = AndroidScreenInfo.Density;
			// 50 dp times density gives pixels, which are then scaled into canvas units: density 2
			// on a 960-pixel screen with a 1920-unit canvas gives 200.
			return bannerSizeInDP * density * ScreenSizeDelta;
		}
	}

	float bannerSizeInDP
	{
		get
		{
			return 50f;
		}
	}

	bool useBanner
	{
		get
		{
			return AdsManager.Instance != null 
			&& Application.internetReachability != NetworkReachability.NotReachable 
			&& !AppInfo.Instance.proVersion;
		}
	}

	public static void SetToFront (Canvas window)
	{
		canvases.RemoveAll (x => x == null);
		canvases.TrimExcess ();

		if (!canvases.Contains (window))
		{
			canvases.Add (window);
		}

		SortCanvases ();

		// With orders [A=0, B=1], SetToFront(A) gives A order 2, and the second sort renumbers
		// them to B=0, A=1.
		if (window != canvases [canvases.Count - 1])
		{
			window.sortingOrder = canvases [canvases.Count - 1].sortingOrder + 1;
		}

		SortCanvases ();

		TopCanvas = canvases.FindLast (x => true);
	}

	static void SortCanvases ()
	{
		// Canvases destroyed since the last sort are dropped, as their sorting order can't be read.
		canvases.RemoveAll (x => x == null);
		if (canvases.Count > 0)
		{
			canvases.Sort (
				delegate(Canvas x, Canvas y)
				{
					if (x.sortingOrder > y.sortingOrder)
						return 1;
					if (x.sortingOrder < y.sortingOrder)
						return -1;
					else
						return 0;
				}
			);
			for (int i = 0; i < canvases.Count; i++)
			{
				canvases [i].sortingOrder = i;
			}
		}
	}

	public static bool isTopWindow (Canvas window)
	{
		return window == TopCanvas;
	}

	public static void Remove (Canvas window)
	{
		canvases.Remove (window);
		SortCanvases ();
		Instance.StartCoroutine (Instance.GetTopWindow ());
	}

	public IEnumerator GetTopWindow ()
	{
		// TopCanvas is found again only at the end of the frame, so isTopWindow still sees the old
		// value until then.
		yield return new WaitForEndOfFrame ();
		SortCanvases ();
		TopCanvas = canvases.FindLast (x => true);
	}
}
