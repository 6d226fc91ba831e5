namespace CleanMyPC.Analytics
{
	/// <summary>
	/// The detail labels the analytics events carry.
	/// </summary>
	public static class Detail
	{
		public const string LeftClick = "Left Click";
		public const string ContextMenu = "Context Menu";
		public const string DoubleClick = "Double Click";
		public const string LeftClickButtonTryOut = "Left Click Button Try Out";
		public const string TrialLimit = "Trial Limit";
		public const string OnboardingClosed = " Closed";

		/// <summary>
		/// Joins the problem and the page in an onboarding page's identifier.
		/// </summary>
		public const string PageSplitter = "_";
	}
}
