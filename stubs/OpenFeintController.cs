// Stand-in for the OpenFeint sign-in service: nobody is ever signed in here, so nothing is loaded, reported or shown.
public static class OpenFeintController
{
	public class Score
	{
		public bool m_isSuccessfullyLoaded;
		public long m_score;
	}

	public static bool IsUserLoggedIn()
	{
		return false;
	}

	public static Score GetUserScore(int leaderboardId)
	{
		return new Score();
	}

	public static void ReportScore(int leaderboardId, long score)
	{
	}

	public static void UnlockAchievement(int achievementId)
	{
	}

	public static void ViewLeaderboard(int leaderboardId)
	{
	}

	public static void ViewLeaderboards()
	{
	}

	public static void ViewAchievements()
	{
	}

	public static void ViewDashboard()
	{
	}
}
