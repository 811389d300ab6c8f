/*
 * Every frame, copies the fill amount of the assigned Filled image onto this object's own Image,
 * so the two bars stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

[RequireComponent(typeof(Image))]
public class AutoFillByTarget : MonoBehaviour {

    [SerializeField]
    private Image fillerImage;

    private Image filledImage;

	// Use this for initialization
	void Awake () {
        filledImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        // Copies only when a source is set and is Filled; otherwise this image keeps its last fill
        // amount.
        if (fillerImage != null && fillerImage.type == Image.Type.Filled)
        {
            filledImage.fillAmount = fillerImage.fillAmount;            
        }
	}
}
