/*
 * Shows the cases recorded by a TCaseLimiter in a modal list, with counts of used, free and
 * reusable cases. From the list the user can delete the file behind a file-based case or open an
 * unlock dialog for the selected case. ShowDlg creates the form, and Init stores the limiter and
 * an already-read cases document and adjusts the layout. FillList then rebuilds the rows and
 * counters from that document. The form works on that in-memory document, so a deletion is written
 * through the limiter and also applied to the document before the list is refilled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using CaseLimiterXmlUnit;
using CaseLimiterDeleteFormUnit;
using Licensestrings;
using CYVEVIAMessagesUnit;
using HelpSystemUnit;
using CaseLimiterUnit;

namespace CaseLimiterFormUnit
{
    #region TCaseLimiterForm

    [TUnitName("CaseLimiterFormUnit")]
    public partial class TCaseLimiterForm : TForm
    {
        public TListView ListView;
        public TButton CloseButton;
        public TButton HelpButton;
        public TLabel Label1;
        public TLabel Label2;
        public TLabel CasesUsedLabel;
        public TLabel CasesFreeLabel;
        public TButton UnlockButton;
        public TButton DeleteFileButton;
        public TLabel ReusableCasesLabel;
        public TLabel _ReusableCasesLabel;
        
        internal string FHelpTopic;
        internal TCaseLimiter FCaseLimiter;
        /// <summary>
        /// Document read once when the dialog opens and not reread from disk, so it must be kept in
        /// step with the limiter's file by hand.
        /// </summary>
        internal IXMLCasesType FCases;

        // ---Events---
        public void DeleteFileButtonClick(object Sender)
        {
            string KeyValue;
            int FileAttrs;
            // Guards against no selection (-1) and against a row with no matching entry in FCases;
            // rows line up with FCases by index because FillList adds them in order.
            if (ListView.ItemIndex != -1 && ListView.ItemIndex < FCases.GetCount())
            {
                KeyValue = FCases[ListView.ItemIndex].Key;
                // If the key names no existing file, the click does nothing and the entry stays.
                if (SysUtils.FileExists(KeyValue))
                    if (TMEPMessages.AskMsg(1509, Licensestrings.Units.Licensestrings.AskMsg_AreYouSureDeleteFile, TAskMsgBtn.YesNo, "", "", TAskMsgDefaultBtn.No) == TAskMsgResult.Yes)
                    {
                        // Clearing the read-only attribute lets DeleteFile succeed on such files;
                        // any error here is swallowed so the delete is still attempted.
                        try
                        {
                            FileAttrs = SysUtils.FileGetAttr(KeyValue);
                            // The bit is known to be set here, so subtracting it clears just that
                            // bit.
                            if ((FileAttrs & SysUtils.faReadOnly) != 0)
                                SysUtils.FileSetAttr(KeyValue, FileAttrs - SysUtils.faReadOnly);
                            
                        }
                        catch (Exception) { }
                        
                        // The entry is removed only after the file is gone, both in the stored
                        // file through DeleteKey and in this dialog's own document. UsedCases is
                        // not lowered, so the reusable count rises. Example: used 7 with 5 entries
                        // becomes used 7 with 4 entries, and reusable goes from 2 to 3.
                        if (SysUtils.DeleteFile(KeyValue))
                        {
                            this.FCaseLimiter.DeleteKey(KeyValue);
                            this.FCases.Delete(ListView.ItemIndex);
                            this.FillList();
                        }
                        
                    }
                
            }
            
        }

        public void UnlockButtonClick(object Sender)
        {
            // A selection is checked first so the unlock dialog never opens without one; the list
            // is refilled only when ShowDlg returns true.
            if (ListView.ItemIndex >= 0 && TCaseLimiterDeleteForm.ShowDlg(TCaseLimiterDeleteForm.Meta.Instance, this.FCaseLimiter, this.FCases, ListView.ItemIndex))
                this.FillList();
            
        }

        public void HelpButtonClick(object Sender)
        {
            if (!string.IsNullOrEmpty(this.FHelpTopic))
                THelpSystem.ShowHelp(THelpSystem.Meta.Instance, this.FHelpTopic);
            
        }

        public void FormKeyDown(object Sender, ref ushort Key, TShiftState Shift)
        {
            // Only an unmodified F1 opens help.
            if (Key == (ushort)Keys.F1 && Shift == default(TShiftState))
                this.HelpButtonClick(null);
            
        }

        internal void Init(TCaseLimiter aCaseLimiter, IXMLCasesType aCases, string aColumnHeader1, string aColumnHeader2, string aHelpTopic, bool FileBasedKeys)
        {
            FCaseLimiter = aCaseLimiter;
            FCases = aCases;
            // Without a help system the topic is cleared, so the help button is hidden and F1 does
            // nothing even if a topic was passed.
            if (!THelpSystem.IsHelpSystemPresent(THelpSystem.Meta.Instance))
                FHelpTopic = SysUtils.EmptyStr;
            else
                FHelpTopic = aHelpTopic;
            
            if (string.IsNullOrEmpty(FHelpTopic))
            {
                HelpButton.Visible = false;
                // Places Close so its right edge lands where the hidden Help button's right edge
                // was.
                CloseButton.Left = HelpButton.Left + HelpButton.Width - CloseButton.Width;
            }
            
            // The list view needs at least two columns: the first shows Description1, the second
            // Description2.
            ListView.Columns.get_Items(0).Caption = aColumnHeader1;
            ListView.Columns.get_Items(1).Caption = aColumnHeader2;
            // Otherwise these controls keep the visibility set in the form design.
            if (FileBasedKeys)
            {
                DeleteFileButton.Visible = true;
                ReusableCasesLabel.Visible = true;
                _ReusableCasesLabel.Visible = true;
            }
            
            FillList();
        }

        internal void FillList()
        {
            int I; 
            TListItem LI;
            
            ListView.Items.Clear();
            // Rows follow document order, so row N is FCases entry N, which both button handlers
            // rely on.
            for (I = 0; I <= FCases.GetCount() - 1; I++)
            {
                LI = ListView.Items.Add();
                LI.Caption = FCases[I].Description1;
                LI.SubItems.Add(FCases[I].Description2);
            }
            
            CasesUsedLabel.Caption = SysUtils.IntToStr(FCases.UsedCases);
            // Free is MaxCases minus stored entries and reusable is UsedCases minus stored
            // entries. Example: MaxCases 10, UsedCases 7 and 5 entries show used 7, free 5,
            // reusable 2.
            CasesFreeLabel.Caption = SysUtils.IntToStr(FCases.MaxCases - FCases.GetCount());
            ReusableCasesLabel.Caption = SysUtils.IntToStr(FCases.UsedCases - FCases.GetCount());
        }

        [TMethod(4)]
        public static void ShowDlg(TCaseLimiterForm.Meta Self, TCaseLimiter aCaseLimiter, IXMLCasesType aCases, string aColumnHeader1, string aColumnHeader2, string aHelpTopic, [DefaultParameterValue(false)] bool FileBasedKeys)
        {
            TCaseLimiterForm Form;
            
            // The form has no owner, so the finally block is what frees it, even when Init or
            // ShowModal throws.
            Form = new TCaseLimiterForm(null);
            try
            {
                Form.Init(aCaseLimiter, aCases, aColumnHeader1, aColumnHeader2, aHelpTopic, FileBasedKeys);
                Form.ShowModal();
            }
            finally { Form.Free(); }
        }

        public TCaseLimiterForm(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            this.InitializeComponent();
        }
    }

    #endregion
}
