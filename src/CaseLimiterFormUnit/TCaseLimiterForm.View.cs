/*
 * Builds the case-list dialog; the reusable-case labels and Delete file button start hidden.
 */
using System.Windows.Forms;
using Borland.Vcl;

namespace CaseLimiterFormUnit
{
    public partial class TCaseLimiterForm
    {
        public class Meta
        {
            public static readonly Meta Instance = new Meta();
        }

        internal void InitializeComponent()
        {
            this.Caption = "Cases";
            this.ClientSize = new System.Drawing.Size(480, 330);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.OnKeyDown = this.FormKeyDown;
            this.ListView = new TListView { Left = 8, Top = 8, Width = 464, Height = 200, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            this.ListView.Columns.AddRange(new ColumnHeader[] { new TListColumn { Width = 160 }, new TListColumn { Width = 300 } });
            this.Label1 = new TLabel { Caption = "Used cases:", Left = 8, Top = 220, Width = 110 };
            this.CasesUsedLabel = new TLabel { Left = 120, Top = 220, Width = 60 };
            this.Label2 = new TLabel { Caption = "Free cases:", Left = 8, Top = 244, Width = 110 };
            this.CasesFreeLabel = new TLabel { Left = 120, Top = 244, Width = 60 };
            this._ReusableCasesLabel = new TLabel { Caption = "Reusable cases:", Left = 8, Top = 268, Width = 110, Visible = false };
            this.ReusableCasesLabel = new TLabel { Left = 120, Top = 268, Width = 60, Visible = false };
            this.UnlockButton = new TButton { Caption = "Unlock", Left = 316, Top = 216, Width = 75 };
            this.UnlockButton.OnClick = this.UnlockButtonClick;
            this.DeleteFileButton = new TButton { Caption = "Delete file", Left = 397, Top = 216, Width = 75, Visible = false };
            this.DeleteFileButton.OnClick = this.DeleteFileButtonClick;
            this.CloseButton = new TButton { Caption = "Close", ModalResult = (int)DialogResult.Cancel, Left = 316, Top = 296, Width = 75 };
            this.HelpButton = new TButton { Caption = "Help", Left = 397, Top = 296, Width = 75 };
            this.HelpButton.OnClick = this.HelpButtonClick;
            this.Controls.AddRange(new Control[] { this.ListView, this.Label1, this.CasesUsedLabel, this.Label2, this.CasesFreeLabel, this._ReusableCasesLabel, this.ReusableCasesLabel, this.UnlockButton, this.DeleteFileButton, this.CloseButton, this.HelpButton });
        }
    }
}
