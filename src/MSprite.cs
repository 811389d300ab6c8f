/*
 * Wraps a GameObject's transform and renderer in flat properties for world position, z rotation,
 * local scale, material alpha, sprite source and tint. It measures width and height as the
 * combined world bounds of this object's and its children's renderers.
 */
using UnityEngine;

public class MSprite : MonoBehaviour {
	private string _src;
	private Color _color;

	public MSprite() { }

	virtual public float x{
		get{
			return transform.position.x;
		}
		set {
			var scale = transform.position;
			scale.Set (value, scale.y, scale.z);
			transform.position = scale;
		}
	}

	virtual public float y{
		get{
			return transform.position.y;
		}
		set {
			var scale = transform.position;
			scale.Set (scale.x, value, scale.z);
			transform.position = scale;
		}
	}

	virtual public float rotation{
		get{
			return transform.rotation.eulerAngles.z;
		}
		set {
			transform.rotation = Quaternion.Euler (0, 0, value);
		}
	}

	virtual public float scaleX{
		get{
			return transform.localScale.x;
		}
		set {
			var scale = transform.localScale;
			scale.Set (value, scale.y, scale.z);
			transform.localScale = scale;
		}
	}

	virtual public float scaleY{
		get{
			return transform.localScale.y;
		}
		set {
			var scale = transform.localScale;
			scale.Set (scale.x, value, scale.z);
			transform.localScale = scale;
		}
	}

	/// <summary>
	/// Reads and writes the renderer's material colour, keeping r, g and b and replacing only the
	/// alpha channel.
	/// </summary>
	virtual public float alpha{
		get{
			return GetComponent<Renderer>().material.color.a;
		}
		set {
			var color = GetComponent<Renderer>().material.color;
			GetComponent<Renderer> ().material.color = new Color (color.r, color.g, color.b, value);
		}
	}

	/// <summary>
	/// Width is maxX - minX over every MSprite renderer in the hierarchy, this object included:
	/// bounds spanning -1 to 3 on x give 4 world units. With no renderers at all the infinities
	/// remain and the result is negative infinity.
	/// </summary>
	virtual public float width{
		get{
			var minX = float.PositiveInfinity;
			var maxX = float.NegativeInfinity;

			if (GetComponent<Renderer>() != null) {
				maxX = GetComponent<Renderer>().bounds.max.x;
				minX = GetComponent<Renderer>().bounds.min.x;
			}

			MSprite[] components = GetComponentsInChildren<MSprite> ();
			if (components.Length == 0) {
				return 0;
            } else {
                foreach (MSprite m in GetComponentsInChildren<MSprite>()) {
                    if (m.GetComponent<Renderer>() != null) {
                        maxX = m.GetComponent<Renderer>().bounds.max.x > maxX ? m.GetComponent<Renderer>().bounds.max.x : maxX;
                        minX = m.GetComponent<Renderer>().bounds.min.x < minX ? m.GetComponent<Renderer>().bounds.min.x : minX;
                    }
                }

                return maxX - minX;
            }
        }
		}

	virtual public float height{
		get{
			var minY = float.PositiveInfinity;
			var maxY = float.NegativeInfinity;

			if (GetComponent<Renderer>() != null) {
				minY = GetComponent<Renderer>().bounds.min.y;
				maxY = GetComponent<Renderer>().bounds.max.y;
			}

			MSprite[] components = GetComponentsInChildren<MSprite> ();
			if (components.Length == 0) {
				return 0;
            } else {
                foreach (MSprite m in GetComponentsInChildren<MSprite>()) {
                    if (m.GetComponent<Renderer>() != null) {
                        maxY = m.GetComponent<Renderer>().bounds.max.y > maxY ? m.GetComponent<Renderer>().bounds.max.y : maxY;
                        minY = m.GetComponent<Renderer>().bounds.min.y < minY ? m.GetComponent<Renderer>().bounds.min.y : minY;
                    }
                }
			return maxY -  minY;
            }
        }
		}

	/// <summary>
	/// Each assignment loads the sprite from a Resources path, so the object must carry a
	/// SpriteRenderer.
	/// </summary>
	public string src{
		get {
			return this._src;
		}
		set {
			this._src = value;
			(GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>(src);
		}
	}

	/// <summary>
	/// The getter returns the last colour assigned here, not one read back from the renderer, so it
	/// stays at the default Color until first set.
	/// </summary>
	public Color color{
		get {
			return this._color;
		}
		set {
			(GetComponent<Renderer>() as SpriteRenderer).color = this._color = value;
		}
	}
}
