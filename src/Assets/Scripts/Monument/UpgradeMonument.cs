/*
 * A Monument with light and dark block colours, music and a starting point.
 */
using UnityEngine;

public class UpgradeMonument : Monument
{
    public ToonColor lightColor;
    public ToonColor darkColor;
    public MusicEvent musicEvent;
    public GameObject startingPoint;
}
