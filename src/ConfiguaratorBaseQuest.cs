/// <summary>
/// Класс отвечает за стандартное конфигурирование всех квестов. 
/// </summary>
public class ConfiguaratorBaseQuest 
{
    /// <summary>
    /// Конфигурирование всех квестов
    /// </summary>
    public static int AutoConfigMainQuestePrefubs(BaseQuest[] questes, int startIndex = 1)
    {
        // index counts only non-tutorial quests, so tutorials consume no number in the text keys
        // or the reward scaling. The returned value is the next free index, which lets a second
        // call continue the sequence.
        int index = startIndex;

        for (int i = 0; i < questes.Length; i++)
        {
            questes[i].questType = CalculateQuestType(questes[i]);

            // Tutorial quests get their type set but keep their own texts and rewards.
            if (questes[i].GetComponent<TutorialQuest>() != null)
                continue;

            // "D2" pads to two digits: index 3 gives "quest_main_03_name", and from 100 on the
            // number widens to three digits.
            questes[i].name = "quest_main_" + index.ToString("D2") + "_name";
            questes[i].begin_text = "quest_main_" + index.ToString("D2") + "_opening";
            questes[i].descr = "quest_main_" + index.ToString("D2") + "_description";
            questes[i].ending_text = "quest_main_" + index.ToString("D2") + "_ending";
            questes[i].gold = CalculateQuestGold(questes[i], index);
            questes[i].xp = CalculateQuestExp(questes[i], index);

            index++;
        }
        return index;
    }

    private static float CalculateQuestDifficult(BaseQuest quest, int indexInMainQuests)
    {
        // Types not listed in the switch keep a multiplier of 1.
        float degreeDifficulty = 1f;

        switch (quest.questType)
        {
            case BaseQuest.QuestType.kill_man:
                degreeDifficulty = 3f;
                break;
            case BaseQuest.QuestType.save_from_fire:
                degreeDifficulty = 2f;
                break;
            case BaseQuest.QuestType.bomb_demining:
                degreeDifficulty = 2f;
                break;
            case BaseQuest.QuestType.racing:
                degreeDifficulty = 3f;
                break;
            default:
                break;
        }

        return degreeDifficulty;
    }

    private static int CalculateQuestGold(BaseQuest quest, int indexInMainQuests)
    {
        // The level multiplier grows by 0.4 per index: index 1 gives 1.0 and index 3 gives 1.8.
        float growRateByLvl = 1f + (indexInMainQuests - 1) * 0.4f;
        float degreeDifficulty = CalculateQuestDifficult(quest, indexInMainQuests);

        // The cast truncates before the multiplication by 100, so rewards step in hundreds. Index
        // 3 with kill_man gives 1.8 × 3 = 5.4, truncated to 5, so 500 gold. Index 2 with the
        // default type gives 1.4, truncated to 1, so 100.
        return 100 * (int)(growRateByLvl * degreeDifficulty);
    }

    private static int CalculateQuestExp(BaseQuest quest, int indexInMainQuests)
    {
        float growRateByLvl = 1f + (indexInMainQuests - 1) * 0.4f;
        float degreeDifficulty = CalculateQuestDifficult(quest, indexInMainQuests);

        // The formula is the same as for gold, so xp equals gold for any given quest and index.
        return 100 * (int)(growRateByLvl * degreeDifficulty);
    }

    private static BaseQuest.QuestType CalculateQuestType(BaseQuest quest)
    {
        // Checks run in order and the first match wins, so a quest holding both KillEnemiesJob and
        // TaxiJob becomes kill_man. GetComponentInChildren without its includeInactive argument
        // ignores components on inactive objects.
        if (quest.GetComponent<TutorialQuest>() != null)
        {
             return BaseQuest.QuestType.tutroial;
        }
        else if (quest.GetComponentInChildren<KillEnemiesJob>() != null)
        {
            return BaseQuest.QuestType.kill_man;
        }
        else if (quest.GetComponentInChildren<FindItemJob>() != null)
        {
            return BaseQuest.QuestType.find_item;
        }
        else if (quest.GetComponentInChildren<TalkingWithNPC>() != null)
        {
            return BaseQuest.QuestType.talking;
        }
        else if (quest.GetComponentInChildren<FireStartPoint>() != null)
        {
            return BaseQuest.QuestType.save_from_fire;
        }
        else if (quest.GetComponentInChildren<EateryJob>() != null)
        {
            return BaseQuest.QuestType.goto_eatery;
        }
        else if (quest.GetComponentInChildren<CinimaJob>() != null)
        {
            return BaseQuest.QuestType.goto_cinema;
        }
        else if (quest.GetComponentInChildren<BombDemining>() != null)
        {
            return BaseQuest.QuestType.bomb_demining;
        }
        else if (quest.GetComponentInChildren<Quest.Racing.RaceGame>() != null)
        {
            return BaseQuest.QuestType.racing;
        }
        else if (quest.GetComponentInChildren<TaxiJob>() != null)
        {
            return BaseQuest.QuestType.taxi;
        }
        else if (quest.GetComponentInChildren<HoldThePos>() != null)
        {
            return BaseQuest.QuestType.hold_position;
        }

        // Types such as custom, escape and burn are never produced here.
        return BaseQuest.QuestType.none;
    }
}
