/*
 * Renders a one-time top-down snapshot of the world into a texture using a temporary orthographic
 * camera. Each frame it rotates the minimap image and shifts its pivot so that the point under the
 * main camera sits at the pivot. It publishes itself in the static inst field for marks and the
 * full map, which only becomes set once Start has run.
 */
using UnityEngine;

public class MiniMapSpriteController : MonoBehaviour {


	public Color backColor = new Color(0,0.5f,0,1);
	float _miniMapSize = 500;
	public Vector3 snapshotOffset = Vector3.zero;

	[Range(0, 3)]
	public int textureQuality = 1;

	Texture _miniMapTexture;
	bool _ownsMiniMapTexture;
	Transform	mainCamTransform;
	RectTransform imageRect;

	public static MiniMapSpriteController inst;

	public Texture MiniMapTexture{
		get{
			return _miniMapTexture;
		}
	}

	public RectTransform ImageRect{
		get{
			return imageRect;
		}
	}

	public float MiniMapSize{
		get{
			return _miniMapSize;
		}
	}

	void Start () {
		mainCamTransform = Camera.main.transform;
		imageRect = GetComponent<RectTransform>();
		GameObject miniMapCam = new GameObject("camMiniMap");
		Camera cam = miniMapCam.AddComponent<Camera>();
		cam.backgroundColor = backColor;
		cam.clearFlags = CameraClearFlags.SolidColor;

		// textureQuality 0, 1, 2 and 3 select 128, 256, 512 and 1024 pixels; any other value keeps
		// 512.
		int textureSize = 512;
		switch(textureQuality){
		case 0:
			textureSize = 128;
			break;
		case 1:
			textureSize = 256;
			break;
		case 2:
			textureSize = 512;
			break;
		case 3:
			textureSize = 1024;
			break;
		}


		_miniMapTexture = new RenderTexture(textureSize, textureSize, 1, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
		// The camera sits 200 units above the snapshot offset and looks straight down.
		miniMapCam.transform.position =  new Vector3(0, 200, 0) + snapshotOffset;
		miniMapCam.transform.forward = Vector3.down;

		
		if(GetComponent<UnityEngine.UI.RawImage>().texture == null){

			GetComponent<UnityEngine.UI.RawImage>().texture = (_miniMapTexture as RenderTexture);
			_ownsMiniMapTexture = true;

			cam.orthographic = true;
			// The orthographic size is set to half the image width, so one world unit equals one
			// image unit; a 500-wide image covers 500 world units.
			cam.orthographicSize = imageRect.rect.width / 2;
			cam.targetTexture = (_miniMapTexture as RenderTexture);
			cam.Render();
		}
		else {
			Destroy(_miniMapTexture);
			_miniMapTexture = GetComponent<UnityEngine.UI.RawImage>().texture;
			cam.orthographicSize = imageRect.rect.width / 2;
		}
		

		// The camera is switched off after its single render, so the map stays a static snapshot.
		miniMapCam.SetActive(false);
		_miniMapSize = cam.orthographicSize * 2;

		inst = this;
	}

	void OnDestroy () {
		if(_ownsMiniMapTexture && _miniMapTexture != null)
			Destroy(_miniMapTexture);
	}


	void LateUpdate () {
		imageRect.eulerAngles = new Vector3(0, 0, mainCamTransform.eulerAngles.y);
		// The pivot is the camera position as a fraction of the map size. With a size of 500, a
		// camera 125 units right of the offset gives a pivot x of 0.5 + 125/500 = 0.75.
		imageRect.pivot = new Vector2(0.5f + (mainCamTransform.position.x - snapshotOffset.x) / MiniMapSize, 0.5f + (mainCamTransform.position.z - snapshotOffset.z) / MiniMapSize);
	}
}
