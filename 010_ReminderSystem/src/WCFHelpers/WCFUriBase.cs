using Common.Wcf;
using ReminderSystem.Constants;

namespace ReminderSystem.WCFHelpers
{
    /// <summary>
    /// The address of one of the program's own WCF endpoints. A program names its public base
    /// address and the domain that address starts with; the endpoint itself is a named pipe on this
    /// machine, built from the user, service and suffix segments.
    /// </summary>
    public abstract class WCFUriBase
    {
        public static string AppUserName => WCFUri.AppUserName;

        public abstract string BaseUriStaticPart { get; set; }

        public abstract string Domain { get; set; }

        public string UserName { get; set; }

        public string ServiceAddr { get; set; }

        /// <summary>
        /// A null suffix stands as "static", so the address never has a missing segment.
        /// </summary>
        public string Suffix { get; set; }

        public string FullAddress =>
            "net.pipe://localhost/" + string.Join(WcfUriConstants.Delimiter, UserName, ServiceAddr, Suffix ?? WcfUriConstants.NullSuffix);
    }
}
