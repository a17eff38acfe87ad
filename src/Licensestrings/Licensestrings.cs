/*
 * Texts for the case-limit message, singular and plural; SysUtils.Format fills each %d, so
 * sCaseLimitMessage2 with 2 gives "2 cases are stored.", as the tests expect.
 */
using Borland.Delphi;

namespace Licensestrings.Units
{
    #region Licensestrings

    [TUnitName("Licensestrings")]
    public static class Licensestrings
    {
        public const string sCaseLimitMessage1 = "1 case is stored.";
        public const string sCaseLimitMessage2 = "%d cases are stored.";
        public const string sCaseLimitMessage3 = "1 more case can be added.";
        public const string sCaseLimitMessage4 = "%d more cases can be added.";
        public const string sCaseLimitMessage5 = "This program may store a limited number of cases.";
        public const string AskMsg_AreYouSureDeleteFile = "Are you sure you want to delete the selected file?";
    }

    #endregion
}
