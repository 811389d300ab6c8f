/*
 * Every frame, enables each listed object's MeshRenderer only while its position projects onto the
 * screen in front of the main camera.
 */
using UnityEngine;

public class TestCamera: MonoBehaviour
{
    public Transform[] t;
    
	Transform tform;
	float dist = 100;
	
	void Start()
    {
		tform = transform;
	}
	void Update()
    {
        foreach (Transform item in t)
        {
            item.GetComponent<MeshRenderer>().enabled = TransformInViewport(item);
        }
	}
    
    //in your scrip where you want to know if t is in screen
	public static bool TransformInViewport(Transform t)
    {
		Vector3 viewportPos = Camera.main.WorldToScreenPoint(t.position);
        Debug.Log(viewportPos.ToString() + " / " + Screen.width + "-" + Screen.height);
        // A z value above 0 means the point is in front of the camera, and points lying exactly on
        // a screen edge count as off-screen.
        if(viewportPos.z > 0 && viewportPos.x > 0 && viewportPos.x < Screen.width && viewportPos.y > 0 && viewportPos.y < Screen.height)
			return true;
		return false;
	}
}
