namespace CleanMyPC.Common
{
    /// <summary>
    /// How the activation window is opened: at code entry or at the activated menu, and the label
    /// its analytics events carry.
    /// </summary>
    public class ActivationArg
    {
        public string EventLabel { get; set; }

        public bool EnterCode { get; set; }
    }
}
