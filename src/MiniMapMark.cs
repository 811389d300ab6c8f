using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A marker on the round minimap that tracks a world target. Each frame it places itself at the
/// target's offset from the main camera, scaled to minimap units, clamped to the rim and turned
/// with the camera's yaw, and it can blink. Live marks register in a static list that the full map
/// reads. Init must run before LateUpdate or the Target setter, since both use the cached Image.
/// When the target is gone, the mark destroys itself.
/// </summary>
public class MiniMapMark : MonoBehaviour {

	[SerializeField]
	Transform target;

	/// <summary>
	/// When true, the color switches between the full and half-alpha versions every 0.3 seconds.
	/// </summary>
	public bool migaet = false;
	bool _hideOnMiniMap = false;


	public Transform Target{
		get{
			return target;
		}
		set
		{
			// Assigning a target resets the mark to green and unit scale.
			SetColor(Color.green);
			SetScale(Vector3.one);
			target = value;
		}
	}

	public bool HideOnMiniMap
	{
		get
		{
			return _hideOnMiniMap;
		}
		set
		{
			_hideOnMiniMap = value;
		}
	}

	RectTransform imageRect;
	Transform mainCamTransform;
	Image img;
	float radius;
	Color def_color;
	Color new_color;
	float time_mig;
	float mig_interval = 0.3f;
	int faza =0;
	/// <summary>
	/// -1 means not read yet; the minimap image's x scale is read once, after
	/// MiniMapSpriteController.inst exists.
	/// </summary>
	float scaleMiniMap = -1;

	static List<MiniMapMark> _allMarks = new List<MiniMapMark>();

	public static List<MiniMapMark> AllMarks{
		get{
			return _allMarks;
		}
	}

	void Start () {
		_allMarks.Add (this);
	}

	void OnDestroy()
	{
		_allMarks.Remove (this);
	}

	public void Init() {
		img = GetComponent<Image>();
		imageRect = GetComponent<RectTransform>();
		mainCamTransform = Camera.main.transform;

		// The rim radius keeps the whole mark inside its parent: a 200-wide parent and a 20-wide
		// mark give 100 - 10 = 90.
		radius = transform.parent.GetComponent<RectTransform>().rect.width / 2 - imageRect.rect.width / 2;

		time_mig = Time.time;
		def_color = img.color;
		def_color.a = 1;
		new_color = img.color;
		new_color.a = 0.5f;
	}


	public void SetColor(Color newColor){
		def_color = newColor;
		new_color = newColor;
		// The faded color uses half of the given alpha, whereas Init sets a fixed 0.5.
		new_color.a = new_color.a * 0.5f;
		img.color = def_color;
	}

	public void SetScale(Vector3 scale )
	{
		transform.localScale = scale;
	}

	public Image Img{
		get{
			return img;
		}
	}

	public Color Def_color{
		get{
			return def_color;
		}
	}


	void LateUpdate () {
		if (target) {
			if (HideOnMiniMap) {
				img.enabled = false;
				return;
			} else {
				if (!img.enabled )
					img.enabled = true;
			}

			if (scaleMiniMap < 0 && MiniMapSpriteController.inst != null) {
				scaleMiniMap = MiniMapSpriteController.inst.ImageRect.localScale.x;
			}
			Vector3 direction = (target.position - mainCamTransform.position) * scaleMiniMap;
			// The offset is clamped to the rim, so far targets stay at the edge in their
			// direction.
			if (direction.magnitude > radius)
				direction = direction.normalized * radius;
			// Rotating by the negative camera yaw puts the camera's forward direction at the top
			// of the minimap.
			direction = Quaternion.Euler (0, -mainCamTransform.eulerAngles.y, 0) * direction;
			imageRect.anchoredPosition = new Vector2 (direction.x, direction.z);

			if (migaet) {
				if (Time.time > time_mig + mig_interval) {
					time_mig = Time.time;
					if (faza == 0) {
						img.color = def_color;
						faza = 1;
					} else {
						img.color = new_color;
						faza = 0;
					}
				}
			}
		} else {
			if(img.enabled)
				img.enabled = false;
			Destroy(gameObject);
		}
	}
}
