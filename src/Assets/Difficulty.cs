// Stored as an int ("Difficulty"); the easy level is called both EASY and CASUAL.
public enum Difficulty
{
    EASY = 0,
    NORMAL = 1,
    CASUAL = EASY
}
