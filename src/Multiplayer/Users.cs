/*
 * The leaderboard: the real player among 99 other players. The others are made up from the
 * number of the period, so they stay the same for the whole period, with scores spread below and
 * above the real player's score. currentUsers runs from the lowest score to the highest, so its
 * last entry is first place. The real player is named, scored and levelled from the profile.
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
            get { return AppInfo.Instance.PlayerName; }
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

            int score = ScoreRealUser;
            int level = LevelRealUser;

            // Between 2 and 97 players rank below the real one, so two neighbours exist on each
            // side.
            positionRealPlayer = random.Next(2, UsersCount - 2);

            currentUsers.Clear();
            int lower = score;
            for (int i = 0; i < positionRealPlayer; i++)
            {
                lower = Math.Max(0, lower - random.Next(5, 50));
                currentUsers.Insert(0, MakeUser(random, lower, Math.Max(1, level - random.Next(0, 3))));
            }

            currentUsers.Add(new User(NickNameRealUser, score, level));

            int higher = score;
            for (int i = positionRealPlayer + 1; i < UsersCount; i++)
            {
                higher += random.Next(5, 50);
                currentUsers.Add(MakeUser(random, higher, level + random.Next(0, 3)));
            }
        }

        static User MakeUser(Random random, int score, int level)
        {
            return new User(NickNames[random.Next(NickNames.Length)] + random.Next(10, 1000), score, level);
        }
    }
}
