/*
 * Converts a points total into how many blocks it fully pays for and how many points the next
 * block still needs. It walks pointsIntervals in order, each charging a fixed cost per block for a
 * given number of blocks.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class Simulator : MonoBehaviour
{
    public UpgradeManager upgradeManager;

    public List<PointsInterval> pointsIntervals = new List<PointsInterval>();
    public List<CostInterval> upgradeCostIntervals = new List<CostInterval>();

    public void Start()
    {

    }

    public (int blockCount, int pointsNeeded) GetPointsRequired(int totalPoints)
    {
        int blockCount = 0;

        foreach (var pointsInterval in pointsIntervals)
        {
            for (int i = 0; i < pointsInterval.amount; i++)
            {
                // For example, with intervals (cost 10, amount 2) and (cost 25, amount 1) and 30
                // points: 30→20→10, then 25 exceeds 10, so the method returns (2, 15).
                if (totalPoints - pointsInterval.cost < 0)
                {
                    return (blockCount, pointsInterval.cost - totalPoints);
                }
                totalPoints -= pointsInterval.cost;
                blockCount++;
            }
        }

        UnityEngine.Debug.LogError("! No interval found for totalpoints=" + totalPoints);
        // When every interval is paid off, an error is logged and 1 is returned as the points
        // needed.
        return (blockCount, 1);
    }
}
