/*
 * A modal dialog that shows one case's two descriptions and, when the user presses OK, removes
 * that case through TCaseLimiter.PurgeCase, which also frees its slot; Cancel or closing the
 * window leaves the cases as they were.
 */
using Borland.Delphi;
using Borland.Vcl;
using CaseLimiterXmlUnit;
using CaseLimiterUnit;

namespace CaseLimiterDeleteFormUnit
{
    #region TCaseLimiterDeleteForm

    [TUnitName("CaseLimiterDeleteFormUnit")]
    public partial class TCaseLimiterDeleteForm : TForm
    {
        public class Meta
        {
            public static readonly Meta Instance = new Meta();
        }

        public TLabel QuestionLabel;
        public TLabel Description1Label;
        public TLabel Description2Label;
        public TButton OkButton;
        public TButton CancelButton;

        internal void InitializeComponent()
        {
            this.QuestionLabel = new TLabel { Caption = "Unlock this case? Its slot becomes free again.", Left = 8, Top = 8, Width = 360 };
            this.Description1Label = new TLabel { Left = 8, Top = 36, Width = 360 };
            this.Description2Label = new TLabel { Left = 8, Top = 60, Width = 360 };
            this.OkButton = new TButton { Caption = "OK", ModalResult = (int)System.Windows.Forms.DialogResult.OK, Left = 212, Top = 92, Width = 75 };
            this.CancelButton = new TButton { Caption = "Cancel", ModalResult = (int)System.Windows.Forms.DialogResult.Cancel, Left = 293, Top = 92, Width = 75 };
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.QuestionLabel, this.Description1Label, this.Description2Label, this.OkButton, this.CancelButton });
            this.Caption = "Unlock case";
            this.ClientSize = new System.Drawing.Size(376, 124);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        }

        /// <summary>
        /// Shows the case at aIndex. OK purges it through the limiter and returns true; Cancel
        /// changes nothing.
        /// </summary>
        [TMethod(4)]
        public static bool ShowDlg(TCaseLimiterDeleteForm.Meta Self, TCaseLimiter aCaseLimiter, IXMLCasesType aCases, int aIndex)
        {
            bool Result;

            TCaseLimiterDeleteForm Form;

            // The form is created without an owner, so the finally block's Free is what disposes
            // it, even when reading the case throws.
            Form = new TCaseLimiterDeleteForm(null);
            try
            {
                // aIndex must name an existing Case element; each indexer call builds a new
                // wrapper over the same element.
                Form.Description1Label.Caption = aCases[aIndex].Description1;
                Form.Description2Label.Caption = aCases[aIndex].Description2;
                Result = Form.ShowModal() == (int)System.Windows.Forms.DialogResult.OK;
                if (Result)
                    aCaseLimiter.PurgeCase(aCases, aIndex);

            }
            finally { Form.Free(); }
            return Result;
        }

        public TCaseLimiterDeleteForm(System.ComponentModel.Component AOwner) : base(AOwner)
        {
            this.InitializeComponent();
        }
    }

    #endregion
}
