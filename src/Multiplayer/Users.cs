/*
 * Stands in for the leaderboard service: the real player among 99 other players. The others and
 * their scores are made up from the number of the period alone, so they stay the same for the
 * whole period.
 * currentUsers runs from the lowest score to the highest, so its last entry is first place; the
 * real player stands where the player's score falls, but never among the two lowest or highest.
 * The real player is named, scored and levelled from the profile, an empty name as a new player.
 */
using System;
using System.Collections.Generic;

namespace Multiplayer
{
    public class Users
    {
        public enum Period
        {
            DAY
        }

        const int UsersCount = 100;

        static readonly string[] NickNames = { "Shadow", "Viper", "Ghost", "Blaze", "Rocket", "Tiger", "Hawk", "Storm", "Wolf", "Ace", "Raven", "Bullet" };

        static Users instance;

        public List<User> currentUsers = new List<User>();

        int positionRealPlayer;

        public static Users Instance
        {
            get
            {
                if (instance == null)
                    instance = new Users();
                return instance;
            }
        }

        public static string NickNameRealUser
        {
            get { return string.IsNullOrEmpty(AppInfo.Instance.PlayerName) ? AppInfo.DefaultPlayerName : AppInfo.Instance.PlayerName; }
        }

        public static int ScoreRealUser
        {
            get { return AchievementsManager.CurrentXP; }
        }

        /// <summary>
        /// The level as the player sees it, one above the stored zero-based level.
        /// </summary>
        public static int LevelRealUser
        {
            get { return AchievementsManager.CurrentLvl + 1; }
        }

        public int GetCurrentPositionRealPlayer()
        {
            return positionRealPlayer;
        }

        public void ChangeTop(Period period)
        {
            int day = (int)(DateTime.Today - new DateTime(2000, 1, 1)).TotalDays;
            Random random = new Random(day * 10 + (int)period);

            currentUsers.Clear();
            int other = 0;
            for (int i = 1; i < UsersCount; i++)
            {
                other += random.Next(5, 500);
                currentUsers.Add(MakeUser(random, other, 1 + i / 8));
            }

            // The real player stands above the others with a lower score, between 2 and 97 so two
            // neighbours exist on each side; those that this keeps below score no more than the
            // player, and those it keeps above no less.
            int score = ScoreRealUser;
            positionRealPlayer = Math.Min(Math.Max(currentUsers.FindAll(x => x.score < score).Count, 2), UsersCount - 3);
            for (int i = 0; i < currentUsers.Count; i++)
                if (i < positionRealPlayer ? currentUsers[i].score > score : currentUsers[i].score < score)
                    currentUsers[i].score = score;
            currentUsers.Insert(positionRealPlayer, new User(NickNameRealUser, score, LevelRealUser));
        }

        static User MakeUser(Random random, int score, int level)
        {
            return new User(NickNames[random.Next(NickNames.Length)] + random.Next(10, 1000), score, level);
        }
    }
}
