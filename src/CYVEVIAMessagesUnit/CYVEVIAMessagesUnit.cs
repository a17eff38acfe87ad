using Borland.Delphi;
using Borland.Vcl.Units;

namespace CYVEVIAMessagesUnit
{
    #region Enums

    // The values are the Windows message box flags and results that each stands for.
    public enum TErrMsgKind { Information = 0x40 }

    public enum TAskMsgBtn { YesNo = 4 }

    public enum TAskMsgDefaultBtn { No = 0x100 }

    public enum TAskMsgResult { Yes = 6, No = 7 }

    #endregion

    #region TMEPMessages

    [TUnitName("CYVEVIAMessagesUnit")]
    public static class TMEPMessages
    {
        /// <summary>
        /// Shows aMsg in a message box of the given kind.
        /// </summary>
        public static void ErrMsg(TErrMsgKind aKind, int aMsgNo, string aMsg, string aArg1, string aArg2)
        {
            Forms.Application.MessageBox(aMsg, aKind.ToString(), (int)aKind);
        }

        /// <summary>
        /// Asks aMsg with the given buttons and default button, and returns the button picked.
        /// </summary>
        public static TAskMsgResult AskMsg(int aMsgNo, string aMsg, TAskMsgBtn aButtons, string aArg1, string aArg2, TAskMsgDefaultBtn aDefaultButton)
        {
            const int MB_ICONQUESTION = 0x20;
            return (TAskMsgResult)Forms.Application.MessageBox(aMsg, "Confirm", (int)aButtons | (int)aDefaultButton | MB_ICONQUESTION);
        }
    }

    #endregion
}
