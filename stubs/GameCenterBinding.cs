// Stand-in for Prime31's Game Center plug-in: Game Center is not available here.
public static class GameCenterBinding
{
	/// <summary>
	/// Always false here; the plug-in reports whether the device offers Game Center.
	/// </summary>
	public static bool isGameCenterAvailable()
	{
		return false;
	}

	public static void resetAchievements()
	{
	}
}
