/*
 * Modal dialog for editing four info lines and a logo file path, with an optional help button.
 * ShowDlg creates the form and loads the passed values with SetData. After OK it copies the edited
 * values back into the caller's ref arguments with GetData, and the form is freed on either
 * outcome. SetData also adapts the layout: it hides the help button when no topic is given and can
 * hide the whole logo row.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using HelpSystemUnit;

namespace CustomerInfoFormUnit
{
    #region TCustomerInfoForm

    [TUnitName("CustomerInfoFormUnit")]
    public partial class TCustomerInfoForm : TForm
    {
        public TLabel NameLabel;
        public TLabel AddressLabel;
        public TEdit Info0Edit;
        public TEdit Info1Edit;
        public TEdit Info2Edit;
        public TEdit Info3Edit;
        public TLabel LogoFilepathLabel;
        public TButton OkButton;
        public TButton CancelButton;
        public TBevel ButtonBevel;
        public TButton HelpButton;
        public TSpeedButton SelectLogoPathSpeedButton;
        public TEdit LogoPathEdit;

        /// <summary>
        /// Trimmed topic from SetData; when empty there is no help button and F1 does nothing.
        /// </summary>
        internal string FHelpTopic;

        // ---Events---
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

        public void SelectLogoPathSpeedButtonClick(object Sender)
        {
            string LogoPath;
            LogoPath = LogoPathEdit.Text;
            // Opens the file dialog on the current text with a filter for picture files or all
            // files, then writes the resulting path back to the edit.
            Dialogs.PromptForFileName(ref LogoPath, "Pictures (*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png|All files (*.*)|*.*", "", "Select logo");
            LogoPathEdit.Text = LogoPath;
        }

        internal void SetData(string aName, string aInfo0, string aInfo1, string aInfo2, string aInfo3, string aLogoPath, string aHelpTopic, bool HideLogoPath)
        {
            Info0Edit.Text = aInfo0;
            Info1Edit.Text = aInfo1;
            Info2Edit.Text = aInfo2;
            Info3Edit.Text = aInfo3;
            FHelpTopic = SysUtils.Trim(aHelpTopic);
            // A whitespace-only topic counts as empty because it was trimmed.
            if (string.IsNullOrEmpty(FHelpTopic))
            {
                HelpButton.Visible = false;
                // With Help hidden, OK moves to Cancel's place and Cancel to Help's, so the
                // buttons stay packed. This order matters because Cancel's old Left must be read
                // before Cancel moves.
                OkButton.Left = CancelButton.Left;
                CancelButton.Left = HelpButton.Left;
            }
            
            if (HideLogoPath)
            {
                LogoFilepathLabel.Visible = false;
                LogoPathEdit.Visible = false;
                SelectLogoPathSpeedButton.Visible = false;
                // Shrinks the form by the distance from the logo label's top to the bevel's top,
                // which is the height of the hidden logo row.
                Height = Height - (ButtonBevel.Top - LogoFilepathLabel.Top);
            }
            else
                LogoPathEdit.Text = aLogoPath;
            
        }

        // ---Functions---
        internal void GetData(ref string aName, ref string aInfo0, ref string aInfo1, ref string aInfo2, ref string aInfo3, ref string aLogoPath)
        {
            aName = Info0Edit.Text;
            aInfo0 = Info0Edit.Text;
            aInfo1 = Info1Edit.Text;
            aInfo2 = Info2Edit.Text;
            aInfo3 = Info3Edit.Text;
            aLogoPath = LogoPathEdit.Text;
        }
        
        // ---Static Functions---
        [TMethod(4)]
        public static bool ShowDlg(TCustomerInfoForm.Meta Self, ref string aName, ref string aInfo0, ref string aInfo1, ref string aInfo2, ref string aInfo3, ref string aLogoPath, ref string aHelpTopic, [DefaultParameterValue(false)] bool HideLogoPath)
        {
            bool Result;
            
            TCustomerInfoForm Form;
            
            // The form has no owner; the finally block frees it even if SetData or ShowModal
            // throws.
            Form = new TCustomerInfoForm(null);
            try
            {
                Form.SetData(aName, aInfo0, aInfo1, aInfo2, aInfo3, aLogoPath, aHelpTopic, HideLogoPath);
                // Only on OK are the ref arguments overwritten, so on Cancel the caller keeps its
                // values.
                Result = Form.ShowModal() == (int)DialogResult.OK;
                if (Result)
                    Form.GetData(ref aName, ref aInfo0, ref aInfo1, ref aInfo2, ref aInfo3, ref aLogoPath);
                
            }
            finally { Form.Free(); }
            return Result; 
        }

        public TCustomerInfoForm(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            this.InitializeComponent();
        }
    }

    #endregion
}
