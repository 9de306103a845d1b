/// <summary>
/// Switches for testing; all are false in the shipped game.
/// </summary>
public static class TESTFLAGS {
	public static bool StartWithCompleteProgress = false;
	public static bool AlwaysStartWithFreshProgress = false;
	public static bool NoStarsOrPettsonPlease = false;
	public static bool SkipIntro = false;
}
