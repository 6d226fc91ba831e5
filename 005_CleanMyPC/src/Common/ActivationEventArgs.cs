using System;
using DevMateKit.DMActivation.API;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Validation activation event
    /// </summary>
    internal sealed class ActivationEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly can create these args. Every value except ServerErrorType is fixed at
        /// construction.
        /// </summary>
        internal ActivationEventArgs(bool activated, string message, int actError, string[] values)
        {
            Activated = activated;
            Message = message;
            ActivationError = actError;
            Values = values;
        }

        /// <summary>
        /// Determines if the user is activated 
        /// </summary>
        public bool Activated { get; private set; }

        /// <summary>
        /// Message that comes with the activation result
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the activation error is any, "0" if no error
        /// </summary>
        public int ActivationError { get; private set; }
        
        /// <summary>
        /// License specific values
        /// </summary>
        public string[] Values { get; private set; }

        /// <summary>
        /// This is the only settable property, so it can be filled in after the args are built.
        /// </summary>
        public ServerErrorTypes ServerErrorType { get; set; }
    }
}
