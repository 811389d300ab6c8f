using UnityEngine;

/** Добавялет однородный эффект текстурке, отвечающей за стрелки вектора скорости вперед машины */
public class MaterialMove : MonoBehaviour {

    public Material arrow;

	void Start ()
    {
        // The material asset is shared, so the offset is reset at start.
        arrow.mainTextureOffset = new Vector2(0, 0);
    }
	
	void FixedUpdate ()
    {
        // Wraps after passing 1; the offset grows by 1 per second of physics time, about one cycle
        // per second.
        if(arrow.mainTextureOffset.y > 1f)
        {
            arrow.mainTextureOffset = new Vector2(0, 0);
        }
        else
        {
            arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y + Time.fixedDeltaTime);
        }
	}
}
