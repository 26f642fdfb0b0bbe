// Stand-in for the LeastSquares Steam leaderboards package (LeastSquares). Plain: scores are kept in memory and printed as `[leaderboard] <name> <score>`.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace LeastSquares
{
    public class SteamLeaderboard : MonoBehaviour
    {
        public string leaderboardName;

        /// The last score sent to each leaderboard (by name).
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        static SteamLeaderboard() { Host.OnReset += () => scores.Clear(); }

        public void ReplaceScore(int score) => Replace(score);

        public void ReplaceScore(int score, int details) => Replace(score);

        /// A score object of the game's own (its HugeInteger): its `value` field is the score.
        public void ReplaceScore(object score)
        {
            FieldInfo field = score?.GetType().GetField("value", BindingFlags.Public | BindingFlags.Instance);
            Replace(field != null ? Convert.ToInt64(field.GetValue(score)) : 0L);
        }

        void Replace(long score)
        {
            scores[leaderboardName ?? name] = score;
            Console.WriteLine("[leaderboard] " + (leaderboardName ?? name) + " " + score);
        }
    }

    /// A table that shows a leaderboard's scores.
    public class LeaderboardUI : MonoBehaviour
    {
        public SteamLeaderboard leaderboard;

        public void RefreshScores()
        {
            string board = leaderboard != null ? leaderboard.leaderboardName ?? leaderboard.name : name;
            Console.WriteLine("[leaderboard] refresh " + board);
        }
    }
}
