// Stand-in for DevMateKit's activation framework, which is the vendor's licence service and can't
// be had. It holds only what CleanMyPC calls and always refuses: no activation succeeds, nothing
// reads as activated, in trial or subscribed, and a delegate looked up by number is not found.
using System;

namespace DevMateKit.DMActivation.API
{
    /// <summary>
    /// The kind of server-side failure an activation attempt reports.
    /// </summary>
    public enum ServerErrorTypes
    {
        None,
        LicenentUseLimitedReached
    }

    /// <summary>
    /// The outcome of one activation attempt: the error is a number the program maps to its own
    /// texts (0 carries the server's message instead).
    /// </summary>
    public sealed class ActivationResult
    {
        public ActivationResult(bool activated, int error, string message, ServerErrorTypes serverError)
        {
            Activated = activated;
            Error = error;
            Message = message;
            ServerError = serverError;
        }

        public bool Activated { get; }

        public int Error { get; }

        public string Message { get; }

        public ServerErrorTypes ServerError { get; }
    }

    public sealed class ActivationFramework
    {
        /// <summary>
        /// The error number of a refused key: the first of the program's activation error texts.
        /// </summary>
        public const int InvalidKeyError = 1;

        public static ActivationFramework Current { get; } = new ActivationFramework();

        public bool IsActivated => false;

        public bool IsTrial => false;

        public bool HasSubscription => false;

        public DateTime? ActivationDate => null;

        /// <summary>
        /// Every key is refused.
        /// </summary>
        public ActivationResult Activate(string key, string name, string email)
        {
            return new ActivationResult(false, InvalidKeyError, string.Empty, ServerErrorTypes.None);
        }

        public void Deactivate()
        {
        }

        /// <summary>
        /// The framework's counters and checks are reached through delegates looked up by number;
        /// none is found here.
        /// </summary>
        public Delegate FindDelegate(int id)
        {
            return null;
        }
    }
}
