/*
 * Keeps a static registry of quest lists keyed by a prefix string, so other code can fetch a list
 * or a random quest by prefix. Each instance registers itself in Start, replacing any earlier list
 * with the same prefix.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestList : MonoBehaviour
{
    public const string PrefStringMain = "mainQuestes_";
    public const string PrefStringSub1 = "subQuestesGroup1_";

    [SerializeField]
    BaseQuest[] _questes;

    [SerializeField]
    string _prefix = PrefStringSub1;

    public BaseQuest[] Questes
    {
        get
        {
            return _questes;
        }
    }

    void Start()
    {
        // After the removal the key is absent, so the Add below always runs and the latest list to
        // start wins its prefix.
        _allQuestListes.Remove(_prefix);
        if (!_allQuestListes.ContainsKey(_prefix))
        {
            _allQuestListes.Add(_prefix, this);
        }
    }

    public static BaseQuest GetRandomQuest( string prefix = PrefStringSub1 )
    {
        QuestList list = null;
        if (_allQuestListes.TryGetValue(prefix, out list))
        {
            // Picks uniformly across all quests, since the int overload of Random.Range excludes
            // its upper bound.
            return list.Questes[Random.Range(0, list.Questes.Length)];
        }

        // Returns null when no list has registered under the prefix.
        return null;
    }

    public static QuestList GetQuestList( string prefix = PrefStringSub1 )
    {
        QuestList list = null;
        if (_allQuestListes.TryGetValue(prefix, out list))
        {
            return list;
        }

        return null;
    }

    public void QuestCompleted(bool result)
    {
        GTAQuestSystem.inst.QuestCompletedInter(result);
    }

    /// <summary>
    /// Being static, it outlives any single scene; an entry keeps its list until another list with
    /// the same prefix starts.
    /// </summary>
    static Dictionary<string, QuestList> _allQuestListes = new Dictionary<string, QuestList>();
}
