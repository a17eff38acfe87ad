/*
 * Declares the Meta singleton passed as Self to TCaseLimiter's class methods, and the GUID whose
 * uppercase braced GUIDToString form is the password of the cases archive.
 */
using System;
using Borland.Delphi;

namespace CaseLimiterUnit
{
    public partial class TCaseLimiter
    {
        public class Meta
        {
            public static readonly Meta Instance = new Meta();
        }
    }
}

namespace CaseLimiterUnit.Units
{
    #region CaseLimiterUnit

    [TUnitName("CaseLimiterUnit")]
    public static class CaseLimiterUnit
    {
        /// <summary>
        /// The archive's password, in its GUIDToString form.
        /// </summary>
        public static readonly Guid PasswordGuid = new Guid("{0E60B174-2143-4AAA-8AA2-D14A0D48FDF6}");
    }

    #endregion
}
