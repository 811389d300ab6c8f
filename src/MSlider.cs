/*
 * Draws a fill bar by cropping the fill sprite's texture from its left edge to a fraction of its
 * width. The fraction is set through value or by dragging, and drags also raise onUpdate.
 */
using UnityEngine;

public class MSlider : MUIComponent {
	public delegate void Func( MSlider target);
	public Func onUpdate;
	public SpriteRenderer fill;
	private float fillWidth;
	private float fillHeight;
	private float _value;
	private Sprite dragSprite;
	public float DefaultValue = -1;

	public MSlider() : base() { }

	override protected void OnInit() {
		base.OnInit();
		if (GetComponent<Renderer>() !=null) {
			fill.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
			fill.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder+1;
		}
		fillWidth = fill.sprite.rect.width;
		fillHeight = fill.sprite.rect.height;

		if (DefaultValue > 0) {
			value = DefaultValue;
		}
	}

	public float value {
		get{
			return _value;
		}
		set{

			this._value = value;

			// A pivot x of 0.5/_value puts the pivot at the full sprite's centre pixel, so the
			// left edge stays put: value 0.5 of a 200-pixel fill gives a 100-pixel rect with pivot
			// 1.0.
			Rect rect = new Rect (0, 0, Mathf.Max(1, _value * fillWidth), fillHeight);
			fill.sprite = Sprite.Create (fill.sprite.texture, rect, new Vector2 ( _value>0?0.5f/_value:0, 0.5f));

		}
	}

	void OnMouseDrag() {
		if (fill != null) {
			Vector3 p = Input.mousePosition - Camera.main.WorldToScreenPoint (transform.position);
			float maxPos = fillWidth * 0.5f;
			float pos = Mathf.Min (maxPos, Mathf.Max (-maxPos, p.x / transform.localScale.x/MApplication.instance.scaleFactor));

			// The pointer offset from centre, clamped to ±half width, becomes the crop width:
			// offset -50 on a 200-wide fill gives width 50 and value 0.25.
			float width = Mathf.Max(1, maxPos + pos);
			_value = Mathf.Max(0, Mathf.Min(1, width / fillWidth));

			Rect rect = new Rect (0f, 0f, width, fillHeight);

			Sprite oldSprite = dragSprite;
			dragSprite = Sprite.Create (fill.sprite.texture, rect, new Vector2 (maxPos/width, 0.5f));
			fill.sprite = dragSprite;
			if (oldSprite != null) Destroy (oldSprite);

			if (onUpdate!=null) onUpdate(this);
		}
	}
		
}
