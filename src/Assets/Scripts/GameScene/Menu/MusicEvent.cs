using UnityEngine;

public class MusicEvent : ScriptableObject
{
    // Played first.
    public AudioClip musicStart;

    // Looped once musicStart has ended; none: musicStart itself loops.
    public AudioClip musicLoop;

    /// <summary>
    /// Starting source volume; StopFade fades from whatever the volume is then down to 0.
    /// </summary>
    public float volume = 1f;
}
