// Stand-in for the LeastSquares Steam leaderboards package (LeastSquares). Plain: scores are printed as `[leaderboard] <name> <score>`.
using System;
using UnityEngine;

namespace LeastSquares
{
    public class SteamLeaderboard : MonoBehaviour
    {
        public string leaderboardName;

        public void ReplaceScore(int score) => Replace(score);

        public void ReplaceScore(int score, int details) => Replace(score);

        /// A score object of the game's own (its HugeInteger): its `value` field is the score.
        public void ReplaceScore(object score) => Replace(Convert.ToInt64(score.GetType().GetField("value").GetValue(score)));

        /// <summary>
        /// Only prints here, while the package uploads to Steam.
        /// </summary>
        void Replace(long score) => Console.WriteLine("[leaderboard] " + leaderboardName + " " + score);
    }

    /// A table that shows a leaderboard's scores.
    public class LeaderboardUI : MonoBehaviour
    {
        public SteamLeaderboard leaderboard;

        public void RefreshScores() => Console.WriteLine("[leaderboard] refresh " + leaderboard.leaderboardName);
    }
}
