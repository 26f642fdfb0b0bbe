// Simulator: `amount` blocks that cost `cost` points each.
[System.Serializable]
public class PointsInterval
{
    public int amount;
    public int cost;
}
