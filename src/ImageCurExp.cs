using UnityEngine;
using UnityEngine.UI;

public class ImageCurExp : MonoBehaviour {

	void Start ()
    {
		
	}

    private void OnEnable()
    {
        // Both indices are capped at 98 so the level table is not read past that index.
        int next_exp = AchievementsManager.PlayerLevels[System.Math.Min(AchievementsManager.CurrentLvl + 1, 98)];
        int cur_exp = AchievementsManager.PlayerLevels[System.Math.Min(AchievementsManager.CurrentLvl, 98)];

        // Progress within the current level. With 100 at this level, 200 at the next and 150
        // gained, the fill is 0.5. Equal thresholds (top level) show a full bar.
        GetComponent<Image>().fillAmount = next_exp == cur_exp ? 1f : ((float)(CharParameters_Kostil.inst.Expirence - cur_exp) / (float)(next_exp - cur_exp));
    }
}
