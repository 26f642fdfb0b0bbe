// One energy-bar level: how many fills it takes and how many points each fill costs.
[System.Serializable]
public class CostInterval
{
    public int upperLimit;
    public long costIncrement;
}
