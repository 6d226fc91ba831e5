namespace CleanMyPC.Analytics
{
	public static class Welcome
	{
		public static class Window
		{
			/// <summary>
			/// The welcome window's identifier in the analytics events.
			/// </summary>
			public const string Guid = "Welcome Window";
		}
	}
}
