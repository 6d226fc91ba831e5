/*
 * Supplies fixed endpoint strings to the base helper, and both properties are read-only in
 * practice because their setters throw NotSupportedException.
 */
using ReminderSystem.WCFHelpers;
using System;

namespace ReminderSystem
{
    public class WcfUri : WCFUriBase
    {
        #region Constructor
        public WcfUri()
        {
            
        }
        #endregion
        #region Properties

        /// <summary>
        /// The static part ends with a trailing slash, as the domain does.
        /// </summary>
        public override string BaseUriStaticPart { get => @"https://www.alvario.eu/??????????????????/ReminderSystem/"; set => throw new NotSupportedException(); }

        public override string Domain { get => "https://www.alvario.eu/"; set => throw new NotSupportedException(); }

        #endregion
    }
}
