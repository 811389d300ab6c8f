/*
 * Tags a UI element with a ColorType key and flags that choose which of its Image color, Button
 * normal color and Text color a color scheme applies to, and whether its Outline is toggled.
 * SetColor writes one color to every flagged component. GetColorData reads a color back, where
 * Text overrides Button and Button overrides Image when several flags are set. Missing components
 * are logged with the object's hierarchy path instead of throwing, and a log also notes when no
 * flag is set. Start destroys the component, so these methods only work until its Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorScheme : MonoBehaviour {
	public enum ColorType {
		None, 
		CharacterPanel, 
		CircleMap, 
		Vehicle, 
		MobileJoystick, 
		SliderAchivment, 
		SliderLoadingMenu, 
		SliderLoadingGame, 
		SliderSettings, 
		SettingsRowDown, 
		TextLoadingMenu, 
		TextPatrons, 
		TextMain, 
		TextOnSliderOnAchive, 
		SliderOnProgressBarBack, 
		SliderProgressBarFore, 
		LeaderboardLabel,
        SliderBackGroundLoadingGame,
        TextPointCharPanel,
        VehicleButtonNormal,
        hintStayOutLine
	}

	public ColorType colorType;
	public bool colorImage;
	public bool colorButtonNormal;
	public bool colorText;
    public bool setOutText;

	/// <summary>
	/// The key is the enum name, for example "TextMain".
	/// </summary>
	public string GetKeyUIColor()
	{
		return colorType.ToString();
	}

	public void SetKeyUIColor(string key)
	{


	}

	public void SetColor(Color color)
	{
		// This records whether any flag is on, not whether a flagged component was found.
		bool stateNotCurrent = false;
		if (colorImage)
		{
			// The missing component is logged and skipped, so the other flags are still applied.
			if (!GetComponent<Image>())
			{
				print("Not find Image " + GetPathFromRoot(transform));
			} 
			else GetComponent<Image>().color = color;
		    stateNotCurrent = true;
		}

		if (colorButtonNormal)
		{
			if (!GetComponent<Button>())
			{
				print("Not find button " + GetPathFromRoot(transform));
			}
			else
			{
				// ColorBlock is a struct, so the copy is edited and assigned back. Assigning to
				// Button.colors.normalColor directly does not compile.
				ColorBlock cb = GetComponent<Button>().colors;
				cb.normalColor = color;
				GetComponent<Button>().colors = cb;
			}
		    stateNotCurrent = true;
		}

		if (colorText)
		{
			if (!GetComponent<Text>())
			{
				print("Not find Text " + GetPathFromRoot(transform));
			}
			else GetComponent<Text>().color = color;
            stateNotCurrent = true;
		}
	    if (!stateNotCurrent)
	    {
	        print("Not find active checkBox " + GetPathFromRoot(transform));
	    }
	}

    /// <summary>
    /// Does nothing unless setOutText is set. A missing Outline is logged as an error and the
    /// method returns.
    /// </summary>
    public void SetStateOutLine(bool stateOutLine)
    {
        if (setOutText)
        {
            if(!this.GetComponent<Outline>())
            {
                Debug.LogError("Not find Text " + GetPathFromRoot(transform));
                return;
            }
            GetComponent<Outline>().enabled = stateOutLine;
        }
    }


	public Color GetColorData()
	{
		bool stateNotCurrent = false;
		// White is returned when no flag is set or every flagged component is missing.
		Color colorReturn = Color.white;

		if (colorImage)
		{
			if (!GetComponent<Image>())
			{
				print("Not find Image " + GetPathFromRoot(transform));
			} 
		    else colorReturn = GetComponent<Image>().color; 
		    stateNotCurrent = true;
		}

		if (colorButtonNormal)
		{
			if (!GetComponent<Button>())
			{
				print("Not find button " + GetPathFromRoot(transform));
			}
		    else colorReturn = GetComponent<Button>().colors.normalColor;
		    stateNotCurrent = true;
		}

		if (colorText)
		{
            if (!GetComponent<Text>())
			{
				print("Not find Text " + GetPathFromRoot(transform));
			}
            else colorReturn = GetComponent<Text>().color;  
            stateNotCurrent = true;
		}
	    if (!stateNotCurrent)
	    {
	        print("Not find active checkBox " + GetPathFromRoot(transform));
	    }
	    return colorReturn;
	}

    public bool GetStateOutLine()
    {
        // Returns false when setOutText is off or the Outline is missing.
        bool stateOut = false;
        if (setOutText)
        {
            if (!this.GetComponent<Outline>())
            {
                Debug.LogError("Not find Text " + GetPathFromRoot(transform));
                return false;
            }
            stateOut = GetComponent<Outline>().enabled;
        }
        return stateOut;
    }

	void Start()
	{
		// The component removes itself on its first frame.
		Destroy(this);
	}


	/// <summary>
	/// Walks parent links up to the root and joins the names with backslashes, such as
	/// Canvas\Panel\Label.
	/// </summary>
	string GetPathFromRoot(Transform trObject)
	{
		string way=trObject.name;
		Transform trNow = trObject.parent;
		while (trNow != null)
		{
			way = trNow.gameObject.name + "\\" + way;
			trNow = trNow.parent;
		}
	    return way;
	}
}
