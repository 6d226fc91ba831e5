namespace Alvario.Common.WebHelper
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Net;

    /// <summary>
    /// Requests the programs make to the vendor's web service. Its address is the setting
    /// "OnboardingEmailUrl" of the program's configuration file; without it the requests go to this
    /// machine.
    /// </summary>
    public static class WebRequestHelper
    {
        private static string onboardingEmailUrl;

        public static string OnboardingEmailUrl
        {
            get => onboardingEmailUrl ?? (onboardingEmailUrl = ConfigurationManager.AppSettings["OnboardingEmailUrl"] ?? "http://localhost/onboarding/email");
            set => onboardingEmailUrl = value;
        }

        /// <summary>
        /// Subscribes the address the user gave during onboarding. True when the service accepted
        /// it; false for an empty address or when the service could not be reached or refused.
        /// </summary>
        public static bool SendOnboardingEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            try
            {
                using (var client = new WebClient())
                {
                    client.UploadValues(OnboardingEmailUrl, "POST", new NameValueCollection { { "email", email } });
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }
    }
}
