using UnityEngine;

/** Компонент объекта гидранта, который фонтан, после его уничтожения */
public class Gidrant : MonoBehaviour {

    /** Фонтан который спавнится */
    public Transform fontan;

    void Start () {
		
	}
	
	void Update () {
		
		// The hydrant breaks when its joint is gone; the fountain spawns once and this component
		// then removes itself.
		if(GetComponent<FixedJoint>() == null)
        {
            Instantiate(fontan, transform.position, fontan.rotation);
            Destroy(this);
        }
	}
}
