/*
 * Fills a leaderboard table with nine text rows, each built from one prefab, when the component
 * awakes. The rows are the first three places, a "..." separator, the two players ranked above the
 * local player, the local player, and the two ranked below. Data comes from
 * Users.Instance.currentUsers, which the code indexes as 100 entries with index 99 as first place,
 * so each shown rank is 100 minus the index. Each row's Nick, Levels and Score texts are wrapped
 * in rich-text color tags whose hex code comes from MultiplayerSettings. Each row is parented to
 * textTable in the order it is created, which is top to bottom.
 */
using UnityEngine;
using System;
 using Multiplayer;
 using UnityEngine.UI;

public class MultiplayerLeaderboard : MonoBehaviour {

    /// <summary>
    /// Container that receives every row through SetParent; it must be assigned in the inspector,
    /// because LoadKey dereferences it for each of the nine rows.
    /// </summary>
    public GameObject textTable;

	// Use this for initialization
	void Awake () {
        // Rows are built once here; LoadKey never removes earlier rows, so calling it again
        // appends another nine below the first set.
        LoadKey();
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Turns a 0..1 colour channel into two uppercase hex digits: the scaled value is truncated,
    /// not rounded, and a single digit gets a leading zero. Example: 1 gives 255 and "FF", 0.5
    /// gives 127 and "7F", 0.02 gives 5 and "05"; a channel above 1 can yield three digits.
    /// </summary>
    private string componentToHex(float component){
    string str = ((int)(255f * component)).ToString("X");
    return (str.Length != 1) ? str : ("0" + str);
}

/// <summary>
/// Builds the #RRGGBB code placed inside each color tag; the alpha channel is not included.
/// </summary>
private string colorToHash(Color color){
    return "#" + (componentToHex(color.r) + componentToHex(color.g) + componentToHex(color.b));
}

/// <summary>
/// Puts a zero-width space after every '<' in a name so it is shown as typed, not read as a tag.
/// </summary>
private string EscapeRich(string s){
    return s == null ? s : s.Replace("<", "<\u200B");
}

    public void LoadKey()
    {
        // Runs before currentUsers and the player position are read, so both are taken after this
        // call with Users.Period.DAY.
        Users.Instance.ChangeTop(Users.Period.DAY);
        // Assumed list length: first place is read as users[99], and displayed ranks are 100 minus
        // an index, so currentUsers must hold at least 100 entries for the top-three rows to work.
        int count = 100;
        var users = Users.Instance.currentUsers;
        // Index of the local player in currentUsers; the neighbour rows read pos-2 through pos+2,
        // so pos must lie between 2 and 97 or an index lookup throws.
        int pos = Users.Instance.GetCurrentPositionRealPlayer();
        // The player's own row uses these static values rather than the entry at users[pos].
        string nick = Users.NickNameRealUser;
        int score = Users.ScoreRealUser;
        int level = Users.LevelRealUser;
        // Row template loaded from a Resources folder; every block below instantiates its own copy
        // of it.
        var LinePrefab = Resources.Load("LineLeaderBoard") as GameObject;
        GameObject ins_LinePrefab = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            // The loaded template's own scale is also set to 1, so the later Instantiate calls
            // copy a unit scale.
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            // A row's Text children are told apart only by their GameObject names "Nick", "Levels"
            // and "Score"; any other Text keeps the prefab's text and only has its scale reset.
            Text[] models = ins_LinePrefab.GetComponentsInChildren<Text>();
            Color firstPlaceColor = MultiplayerSettings.Instance.FirstPlace;
            string firstPlace = colorToHash(firstPlaceColor);

            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    // The rank is written before the name; with count 100 this row shows users[99]
                    // as rank 1.
                    model.text = "<color=\"" + firstPlace + "\">1." + EscapeRich(users[count - 1].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + firstPlace + "\">" + users[count - 1].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + firstPlace + "\">" + users[count - 1].score + "</color>";
                }

                // Each Text and its row are forced to unit scale, whatever the prefab held; the
                // row assignment simply repeats once per Text.
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            // Rows become children of textTable in creation order, so the order of these blocks is
            // the order on screen.
            ins_LinePrefab.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }


        GameObject ins_LinePrefab2 = UnityEngine.Object.Instantiate(LinePrefab);

        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab2.transform.localScale = new Vector3(1, 1, 1);
            Color SecondPlace = MultiplayerSettings.Instance.SecondPlace;
            string secondPlace = colorToHash(SecondPlace);
            Text[] models = ins_LinePrefab2.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    // Second place reads users[98] and uses the SecondPlace colour.
                    model.text = "<color=\"" + secondPlace + "\">2." + EscapeRich(users[count - 2].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + secondPlace + "\">" + users[count - 2].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + secondPlace + "\">" + users[count - 2].score + "</color>";
                }

                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab2.transform.localScale = localScale;
                modelSub.localScale = localScale;

            }
            ins_LinePrefab2.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }

        GameObject ins_LinePrefab31 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab31.transform.localScale = new Vector3(1, 1, 1);
            // Third place shares OtherPlace, because the settings hold separate colours only for
            // first and second place.
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab31.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    model.text = "<color=\"" + otherPlace + "\">3." + EscapeRich(users[count - 3].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[count - 3].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[count - 3].score + "</color>";
                }

                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab31.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab31.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }
        GameObject ins_LinePrefab4 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab4.transform.localScale = new Vector3(1, 1, 1);
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab4.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {

                Debug.Log("item" + model);
                Debug.Log("name:" + model.name);

                if (model.name == "Nick")
                {
                    // Separator row between the top three and the player's neighbourhood: only
                    // Nick shows "...", while level and score are blanked.
                    model.text = "<color=\"" + otherPlace + "\">" +"..."+ "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "";
                }
                if (model.name == "Score")
                {
                    model.text = "";
                }

                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab4.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab4.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }
        GameObject ins_LinePrefab5 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab5.transform.localScale = new Vector3(1, 1, 1);
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab5.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    // Player ranked two places above the local one. Example with pos 50: this row
                    // reads users[52] and shows rank 48, the next row users[51] as 49, the player
                    // as 50, then users[49] as 51 and users[48] as 52.
                    model.text = "<color=\"" + otherPlace + "\">"+(100-pos-2)+"."+ EscapeRich(users[pos + 2].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos + 2].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos + 2].score + "</color>";
                }
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab5.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab5.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }
        GameObject ins_LinePrefab6 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab6.transform.localScale = new Vector3(1, 1, 1);
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab6.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + (100 - pos - 1) + "." +EscapeRich(users[pos + 1].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos + 1].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos + 1].score + "</color>";
                }
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab6.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab6.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }
        GameObject ins_LinePrefab7 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab7.transform.localScale = new Vector3(1, 1, 1);
            // The local player's row is the only one using PlayerPlace, and its rank is 100 - pos.
            Color PlayerColor = MultiplayerSettings.Instance.PlayerPlace;
            string colorPlayer = colorToHash(PlayerColor);
            Text[] models = ins_LinePrefab7.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    // Name, level and score here come from the static Users values read at the
                    // top, not from the list entry at pos.
                    model.text = "<color=\"" + colorPlayer + "\">" + (100 - pos) + "." + EscapeRich(nick) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + colorPlayer + "\">" + level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + colorPlayer + "\">" + score + "</color>";
                }
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab7.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab7.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }
        GameObject ins_LinePrefab8 = UnityEngine.Object.Instantiate(LinePrefab);
        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab8.transform.localScale = new Vector3(1, 1, 1);
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab8.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    // Rows below the player read pos-1 and pos-2 and show ranks 100 - pos + 1 and
                    // 100 - pos + 2.
                    model.text = "<color=\"" + otherPlace + "\">" + (100 - pos + 1) + "." + EscapeRich(users[pos - 1].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos - 1].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos - 1].score + "</color>";
                }
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab8.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab8.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }

        GameObject ins_LinePrefab9 = UnityEngine.Object.Instantiate(LinePrefab);

        if (LinePrefab != null)
        {
            LinePrefab.transform.localScale = new Vector3(1, 1, 1);
            ins_LinePrefab9.transform.localScale = new Vector3(1, 1, 1);
            Color OtherPlace = MultiplayerSettings.Instance.OtherPlace;
            string otherPlace = colorToHash(OtherPlace);
            Text[] models = ins_LinePrefab9.GetComponentsInChildren<Text>();
            foreach (Text model in models)
            {
                if (model.name == "Nick")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + (100 - pos + 2) + "." + EscapeRich(users[pos - 2].name) + "</color>";
                }
                if (model.name == "Levels")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos - 2].level + "</color>";
                }
                if (model.name == "Score")
                {
                    model.text = "<color=\"" + otherPlace + "\">" + users[pos - 2].score + "</color>";
                }
                Transform modelSub = model.transform;
                var localScale = new Vector3(1, 1, 1);
                ins_LinePrefab9.transform.localScale = localScale;
                modelSub.localScale = localScale;
            }
            ins_LinePrefab9.transform.SetParent(textTable.transform);
        }
        else
        { Debug.LogError("[MultiplayerPanel] Missing prefab"); }

        // SetParent keeps world scale by default, which can change a row's localScale. This loop
        // resets to 1 only the direct children of this object, so rows under a textTable nested
        // deeper are not touched.
        for (int i = 0; i < gameObject.transform.childCount; i++) {
            gameObject.transform.GetChild(i).localScale = new Vector3 (1, 1, 1);
        }
    }

    /// <summary>
    /// Returns a run of spaces whose length is count times 2.379, truncated. For example, 10 gives
    /// 23 spaces, and zero or a negative count gives an empty string.
    /// </summary>
    private String GenSeparator(int count){
        count = (int)(count*2.379);
        String s = String.Empty;
        for (int i = 0; i < count; i++) {
            s+=" ";
        }
        return s;
    }
}
