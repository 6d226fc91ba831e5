namespace CleanMyPC.Analytics
{
	/// <summary>
	/// How the welcome window came to be shown.
	/// </summary>
	public static class DisplayingToUser
	{
		public const string WelcomeWindow = "Welcome Window";
		public const string WelcomeBackByChance = "Welcome Back By Chance";
	}
}
