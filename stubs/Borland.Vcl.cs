// Stand-in for Borland's VCL.NET runtime (Borland.Vcl), which no registry serves: only the
// members that the Security library calls, built on System.Windows.Forms, System.Xml and System.IO.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Borland.Vcl
{
    #region Forms and controls

    public delegate void TNotifyEvent(object Sender);

    public delegate void TKeyEvent(object Sender, ref ushort Key, TShiftState Shift);

    [Flags]
    public enum TShiftState { ssShift = 1, ssAlt = 2, ssCtrl = 4 }

    public class TForm : Form
    {
        public new TKeyEvent OnKeyDown;

        /// <summary>
        /// The owner is not kept: every caller passes none and frees the form itself.
        /// </summary>
        public TForm(Component AOwner)
        {
            this.KeyDown += (s, e) =>
            {
                ushort Key = (ushort)e.KeyCode;
                if (this.OnKeyDown != null)
                    this.OnKeyDown(this, ref Key, (e.Shift ? TShiftState.ssShift : 0) | (e.Alt ? TShiftState.ssAlt : 0) | (e.Control ? TShiftState.ssCtrl : 0));
            };
        }

        public string Caption { get { return this.Text; } set { this.Text = value; } }

        public int ShowModal()
        {
            return (int)this.ShowDialog();
        }

        public void Free()
        {
            this.Dispose();
        }
    }

    public class TLabel : Label
    {
        public string Caption { get { return this.Text; } set { this.Text = value; } }
    }

    public class TEdit : TextBox
    {
    }

    public class TButton : Button
    {
        public new TNotifyEvent OnClick;

        public TButton()
        {
            this.Click += (s, e) => { if (this.OnClick != null) this.OnClick(this); };
        }

        public string Caption { get { return this.Text; } set { this.Text = value; } }

        public int ModalResult { get { return (int)this.DialogResult; } set { this.DialogResult = (DialogResult)value; } }
    }

    public class TSpeedButton : TButton
    {
    }

    public class TBevel : Label
    {
        public TBevel()
        {
            this.BorderStyle = BorderStyle.Fixed3D;
        }
    }

    public class TListView : ListView
    {
        public int ItemIndex { get { return this.SelectedIndices.Count > 0 ? this.SelectedIndices[0] : -1; } }
    }

    public class TListColumn : ColumnHeader
    {
        public string Caption { get { return this.Text; } set { this.Text = value; } }
    }

    public class TListItem : ListViewItem
    {
        public string Caption { get { return this.Text; } set { this.Text = value; } }
    }

    /// <summary>
    /// VCL's Columns.Items[i] and Items.Add() on the Windows Forms collections of a TListView.
    /// </summary>
    public static class TListViewCollections
    {
        public static TListColumn get_Items(this ListView.ColumnHeaderCollection Columns, int Index)
        {
            return (TListColumn)Columns[Index];
        }

        public static TListItem Add(this ListView.ListViewItemCollection Items)
        {
            return (TListItem)Items.Add(new TListItem());
        }
    }

    public class TApplication
    {
        public string HelpFile = "";

        public bool HelpKeyword(string Keyword)
        {
            Help.ShowHelp(null, this.HelpFile, HelpNavigator.KeywordIndex, Keyword);
            // Always returns true; the VCL returns whether a help system handled the keyword.
            return true;
        }

        /// <summary>
        /// Flags and result are the Windows MB_ and ID values, which Windows Forms' enums share.
        /// </summary>
        public int MessageBox(string Text, string Caption, int Flags)
        {
            return (int)System.Windows.Forms.MessageBox.Show(Text, Caption, (MessageBoxButtons)(Flags & 0xF), (MessageBoxIcon)(Flags & 0xF0), (MessageBoxDefaultButton)(Flags & 0xF00));
        }
    }

    #endregion

    #region Streams

    /// <summary>
    /// Every stream of the stand-in is kept in memory.
    /// </summary>
    public class TStream : MemoryStream
    {
    }

    public class TMemoryStream : TStream
    {
        public void Free()
        {
            this.Dispose();
        }
    }

    #endregion

    #region XML

    public interface IXMLDocument
    {
        void SaveToStream(TStream Stream);
    }

    public interface IXMLNode
    {
        IXMLDocument GetOwnerDocument();
    }

    public interface IXMLNodeCollection : IXMLNode
    {
        int GetCount();
        void Delete(int Index);
    }

    public class TXMLDocument : IXMLDocument
    {
        public readonly XmlDocument Document = new XmlDocument();

        public void LoadFromStream(TStream Stream)
        {
            this.Document.Load(Stream);
        }

        public void SaveToStream(TStream Stream)
        {
            this.Document.Save(Stream);
        }
    }

    /// <summary>
    /// A node of a data binding: an element whose simple properties are child elements.
    /// </summary>
    public class TXMLNode : IXMLNode
    {
        protected readonly TXMLDocument FOwnerDocument;
        protected readonly XmlElement FElement;

        public TXMLNode(TXMLDocument aOwnerDocument, XmlElement aElement)
        {
            this.FOwnerDocument = aOwnerDocument;
            this.FElement = aElement;
        }

        public IXMLDocument GetOwnerDocument()
        {
            return this.FOwnerDocument;
        }

        protected string GetChildValue(string aName)
        {
            XmlElement Child = this.FElement[aName];
            return Child == null ? "" : Child.InnerText;
        }

        protected void SetChildValue(string aName, object aValue)
        {
            XmlElement Child = this.FElement[aName] ?? (XmlElement)this.FElement.AppendChild(this.FOwnerDocument.Document.CreateElement(aName));
            Child.InnerText = Convert.ToString(aValue);
        }
    }

    /// <summary>
    /// A node that also holds a list of child elements named aItemTag.
    /// </summary>
    public class TXMLNodeCollection : TXMLNode, IXMLNodeCollection
    {
        protected readonly string FItemTag;

        public TXMLNodeCollection(TXMLDocument aOwnerDocument, XmlElement aElement, string aItemTag) : base(aOwnerDocument, aElement)
        {
            this.FItemTag = aItemTag;
        }

        protected XmlElement GetItem(int Index)
        {
            return (XmlElement)this.FElement.SelectNodes(this.FItemTag)[Index];
        }

        protected XmlElement AddItem()
        {
            return (XmlElement)this.FElement.AppendChild(this.FOwnerDocument.Document.CreateElement(this.FItemTag));
        }

        public int GetCount()
        {
            return this.FElement.SelectNodes(this.FItemTag).Count;
        }

        public void Delete(int Index)
        {
            this.FElement.RemoveChild(this.GetItem(Index));
        }
    }

    #endregion
}
