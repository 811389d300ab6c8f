/// <summary>
/// Progress target and gold and XP rewards for one level of a MANUAL achievement.
/// </summary>
public class AchievementLevel
{
	public int progress = 0;
	public int gold = 0;
	public int xp = 0;
}
