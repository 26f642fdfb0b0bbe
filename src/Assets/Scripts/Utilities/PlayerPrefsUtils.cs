public static class PlayerPrefsUtils
{
    // Starts FBPP with the game's config. Called by every script that reads prefs first;
    // FBPP.Start does nothing when FBPP is already started, so FBPP is started once.
    public static void TryInitializeFBPP()
    {
        FBPP.Start(new FBPPConfig() { SaveFileName = "save.txt" });
    }
}
