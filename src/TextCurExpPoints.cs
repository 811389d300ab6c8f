/*
 * Shows the unspent upgrade points and keeps them current through onChangeExpirence while enabled.
 * Each enable also snapshots the total into exp_zapas, which the ParamsEdit minus buttons use to
 * allow undoing only points spent since that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurExpPoints : MonoBehaviour
{
    /// <summary>
    /// Запоминаем количество доступных очков, чтобы ориентироваться в увеличении
    /// </summary>
    public static int exp_zapas = 0;

	void Start()
	{
		// inst stays null until this object's first Start.
		inst = this;
	}

    void OnEnable()
    {
        CharParameters_Kostil.inst.onChangeExpirence.AddListener(this.OnChangeExperiance);
        // The snapshot is retaken on every enable, so reopening the panel fixes the points spent
        // before it as no longer undoable.
        exp_zapas = CharParameters_Kostil.inst.ExpirencePoints;
        UpdateText();
    }

    void OnDisable()
    {
        CharParameters_Kostil.inst.onChangeExpirence.RemoveListener(this.OnChangeExperiance);
    }

	/// <summary>
	/// Обновление доступного опыта
	/// </summary>
	/// <param name="newExpPoints"></param>
    public void OnChangeExperiance(int newExpPoints)
    {
        GetComponent<Text>().text = newExpPoints.ToString();

    }

	public void UpdateText()
	{
		GetComponent<Text>().text = CharParameters_Kostil.inst.ExpirencePoints.ToString();
	}

	public static TextCurExpPoints inst;
}
