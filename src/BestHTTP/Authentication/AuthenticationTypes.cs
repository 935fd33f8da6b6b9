/*
 * AuthenticationTypes names the scheme in use; Unknown is zero, the default.
 */
using System;

namespace BestHTTP.Authentication
{
    #region Enum

    public enum AuthenticationTypes
    {
        Unknown,

        Basic,

        Digest
    }

    #endregion
}
