/*
 * Two class methods over Application help, called with Meta.Instance as Self: one tests that
 * HelpFile exists, the other opens its keyword index.
 */
using Borland.Delphi;
using Borland.Vcl.Units;

namespace HelpSystemUnit
{
    #region THelpSystem

    [TUnitName("HelpSystemUnit")]
    public class THelpSystem
    {
        public class Meta
        {
            public static readonly Meta Instance = new Meta();
        }

        /// <summary>
        /// True when Application.HelpFile names a file that exists.
        /// </summary>
        [TMethod(4)]
        public static bool IsHelpSystemPresent(THelpSystem.Meta Self)
        {
            return SysUtils.FileExists(Forms.Application.HelpFile);
        }

        [TMethod(4)]
        public static void ShowHelp(THelpSystem.Meta Self, string aTopic)
        {
            // Does no presence check of its own and ignores HelpKeyword's result.
            Forms.Application.HelpKeyword(aTopic);
        }
    }

    #endregion
}
