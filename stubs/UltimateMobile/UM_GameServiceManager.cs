// Stand-in for Stan's Assets Ultimate Mobile game services (UM_GameServiceManager, a
// SA.Common.Pattern.Singleton): sign-in always succeeds; leaderboards keep each one's best
// submitted score and achievements are recorded, all logged; the platform's UI is only logged.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> where T : class, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new T();
                return instance;
            }
        }
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    // leaderboard id -> best submitted score
    public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
    public readonly List<string> UnlockedAchievements = new List<string>();

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("GameServices: signed in");
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        long best;
        if (!BestScores.TryGetValue(leaderboardId, out best) || score > best)
            BestScores[leaderboardId] = score;
        Debug.Log("SubmitScore " + leaderboardId + " " + score);
    }

    public void UnlockAchievement(string achievementId)
    {
        if (!UnlockedAchievements.Contains(achievementId))
            UnlockedAchievements.Add(achievementId);
        Debug.Log("UnlockAchievement " + achievementId);
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("GameServices: show leaderboards");
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("GameServices: show achievements");
    }
}
