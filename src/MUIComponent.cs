/*
 * Pins a sprite to an edge, corner or centre of the application's view area. OnResize converts the
 * view rectangle plus scaled padding from screen to world space and moves the sprite there. Start
 * runs it once before the subclass hook OnInit.
 */
using UnityEngine;

public class MUIComponent : MSprite
{
	public enum AligmentType {
		LEFT,
		RIGHT,
		BOTTOM,
		TOP,
		LEFT_CENTER,
		RIGHT_CENTER,
		BOTTOM_CENTER,
		TOP_CENTER,
		BOTTOM_LEFT,
		BOTTOM_RIGHT,
		TOP_LEFT,
		TOP_RIGHT,
		CENTER,
		NONE
	}
	
	/// <summary>
	/// The default is NONE, so a component stays where the scene put it until an alignment is
	/// chosen.
	/// </summary>
	public AligmentType aligment = AligmentType.NONE;
	public Vector2 aligmentPadding;

	/// <summary>
	/// Positioning runs before OnInit, so subclass setup such as MSlider's fill cropping sees the
	/// sprite already placed.
	/// </summary>
	void Start() {
		OnResize ();
		OnInit ();
	}

	virtual protected void OnInit() {
	}

	public void setAligment(AligmentType type, Vector2 padding) {
		aligment = type;
		aligmentPadding = padding;

		OnResize ();
	}
	
	/// <summary>
	/// Works like the padded overload but first resets any earlier padding to zero.
	/// </summary>
	public void setAligment(AligmentType type) {
		aligment = type;
		aligmentPadding = new Vector2();

		OnResize ();
	}

	/// <summary>
	/// The target screen point is a viewArea edge plus padding times scaleFactor. The sprite is
	/// then offset by half its combined width or height so that its edge, not its centre, meets
	/// that point. For example, LEFT with viewArea.x 0, padding 10 and scaleFactor 2 targets screen
	/// x 20 and puts the centre half a width to the right. Padding is always added, so RIGHT and
	/// TOP need negative padding to inset. NONE matches no case and leaves the position alone.
	/// </summary>
	public virtual void OnResize() {

		switch (aligment) {
		case AligmentType.LEFT:
			Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + aligmentPadding.x*MApplication.instance.scaleFactor, 0 ));
			x = p.x + width*0.5f;
			break;
		case AligmentType.RIGHT:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.xMax + aligmentPadding.x*MApplication.instance.scaleFactor, 0  ));
			x = p.x - width*0.5f;
			break;
		case AligmentType.BOTTOM:
			p = Camera.main.ScreenToWorldPoint(new Vector3( 0, MApplication.instance.viewArea.y + aligmentPadding.y*MApplication.instance.scaleFactor ));
			y = p.y+height*0.5f;
			break;
		case AligmentType.TOP:
			p = Camera.main.ScreenToWorldPoint(new Vector3( 0, MApplication.instance.viewArea.yMax + aligmentPadding.y*MApplication.instance.scaleFactor ));
			y = p.y-height*0.5f;
			break;
		// CENTER places the sprite's centre directly, without any width or height offset.
		case AligmentType.CENTER:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + MApplication.instance.viewArea.width*0.5f + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height*0.5f + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x;
			y = p.y;
			break;
		case AligmentType.LEFT_CENTER:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height*0.5f + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x + width*0.5f;
			y = p.y;
			break;
		case AligmentType.RIGHT_CENTER:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.xMax + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height*0.5f + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x - width*0.5f;
			y = p.y;
			break;
		case AligmentType.TOP_CENTER:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + MApplication.instance.viewArea.width*0.5f + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x;
			y = p.y - height*0.5f;
			break;
		case AligmentType.BOTTOM_CENTER:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + MApplication.instance.viewArea.width*0.5f + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x;
			y = p.y + height*0.5f;
			break;
		case AligmentType.BOTTOM_LEFT:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x + width*0.5f;
			y = p.y + height*0.5f;
			break;
		case AligmentType.BOTTOM_RIGHT:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.xMax + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x - width*0.5f;
			y = p.y + height*0.5f;
			break;
		case AligmentType.TOP_RIGHT:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.xMax + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x - width*0.5f;
			y = p.y - height*0.5f;
			break;
		case AligmentType.TOP_LEFT:
			p = Camera.main.ScreenToWorldPoint(new Vector3( MApplication.instance.viewArea.x + aligmentPadding.x*MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y*MApplication.instance.scaleFactor ));
			x = p.x + width*0.5f;
			y = p.y - height*0.5f;
			break;
		}
	}
}
