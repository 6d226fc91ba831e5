/*
 * Declares enums for Windows access-token rights, impersonation levels and token types; they are
 * visible only inside this assembly. TokenAccessLevels is a flags enum, so its members combine
 * with bitwise OR.
 */
using System;
using System.Security;
using System.Security.Principal;

namespace Common.Privileges
{
    [Flags]
    internal enum TokenAccessLevels
    {
        AssignPrimary = 0x00000001,

        Duplicate = 0x00000002,

        Impersonate = 0x00000004,

        Query = 0x00000008,

        QuerySource = 0x00000010,

        AdjustPrivileges = 0x00000020,

        AdjustGroups = 0x00000040,

        AdjustDefault = 0x00000080,

        AdjustSessionId = 0x00000100,

        Read = 0x00020000 | Query,

        Write = 0x00020000 | AdjustPrivileges | AdjustGroups | AdjustDefault,

        /// <summary>
        /// Combines all nine single-right bits above with 0x000F0000.
        /// </summary>
        AllAccess = 0x000F0000 | AssignPrimary | Duplicate | Impersonate | Query | QuerySource | AdjustPrivileges | AdjustGroups | AdjustDefault | AdjustSessionId,

        /// <summary>
        /// This single bit lies outside every bit of AllAccess.
        /// </summary>
        MaximumAllowed = 0x2000000
    }

    internal enum SecurityImpersonationLevel
    {
        Anonymous = 0,

        Identification = 1,

        Impersonation = 2,

        Delegation = 3
    }

    internal enum TokenType
    {
        /// <summary>
        /// Starts at 1, so a default TokenType value of 0 matches no member.
        /// </summary>
        Primary = 1,

        Impersonation
    }
}
