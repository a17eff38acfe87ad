/*
 * Builds the customer dialog: name and three address edits, a logo path with browse button,
 * bottom-anchored buttons.
 */
using System.Windows.Forms;
using Borland.Vcl;

namespace CustomerInfoFormUnit
{
    public partial class TCustomerInfoForm
    {
        public class Meta
        {
            public static readonly Meta Instance = new Meta();
        }

        internal void InitializeComponent()
        {
            const AnchorStyles Bottom = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Caption = "Customer information";
            this.ClientSize = new System.Drawing.Size(360, 250);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.OnKeyDown = this.FormKeyDown;
            this.NameLabel = new TLabel { Caption = "Name:", Left = 8, Top = 8, Width = 344 };
            this.Info0Edit = new TEdit { Left = 8, Top = 26, Width = 344 };
            this.AddressLabel = new TLabel { Caption = "Address:", Left = 8, Top = 54, Width = 344 };
            this.Info1Edit = new TEdit { Left = 8, Top = 72, Width = 344 };
            this.Info2Edit = new TEdit { Left = 8, Top = 98, Width = 344 };
            this.Info3Edit = new TEdit { Left = 8, Top = 124, Width = 344 };
            this.LogoFilepathLabel = new TLabel { Caption = "Logo file:", Left = 8, Top = 152, Width = 344 };
            this.LogoPathEdit = new TEdit { Left = 8, Top = 170, Width = 314 };
            this.SelectLogoPathSpeedButton = new TSpeedButton { Caption = "...", Left = 328, Top = 169, Width = 24, Height = 23 };
            this.SelectLogoPathSpeedButton.OnClick = this.SelectLogoPathSpeedButtonClick;
            this.ButtonBevel = new TBevel { Left = 8, Top = 204, Width = 344, Height = 2, Anchor = Bottom };
            this.OkButton = new TButton { Caption = "OK", ModalResult = (int)DialogResult.OK, Left = 115, Top = 216, Width = 75, Anchor = Bottom };
            this.CancelButton = new TButton { Caption = "Cancel", ModalResult = (int)DialogResult.Cancel, Left = 196, Top = 216, Width = 75, Anchor = Bottom };
            this.HelpButton = new TButton { Caption = "Help", Left = 277, Top = 216, Width = 75, Anchor = Bottom };
            this.HelpButton.OnClick = this.HelpButtonClick;
            this.Controls.AddRange(new Control[] { this.NameLabel, this.Info0Edit, this.AddressLabel, this.Info1Edit, this.Info2Edit, this.Info3Edit, this.LogoFilepathLabel, this.LogoPathEdit, this.SelectLogoPathSpeedButton, this.ButtonBevel, this.OkButton, this.CancelButton, this.HelpButton });
        }
    }
}
