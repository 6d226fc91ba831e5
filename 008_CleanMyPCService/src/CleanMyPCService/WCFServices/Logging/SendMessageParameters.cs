namespace CleanMyPCService.WCFServices.Logging
{
	/// <summary>
	/// One queued message; both fields default to empty strings instead of null.
	/// </summary>
	public class SendMessageParameters
	{
		private string url = "";
		private string data = "";

		public string Url
		{
			get
			{
				return url;
			}

			set
			{
				url = value;
			}
		}

		public string Data
		{
			get
			{
				return data;
			}

			set
			{
				data = value;
			}
		}
	}


}
