/*
 * Binds cases.xml to typed properties: the root Cases element exposes MaxCases and UsedCases as
 * integer children and its Case children as an indexed list, each Case exposing Key and two
 * descriptions. Every access reads or writes the underlying XmlDocument directly, so nothing is
 * cached and changes show at once through any wrapper. The two factory functions build a document,
 * new or loaded, and wrap its root.
 */
using System.Xml;
using Borland.Delphi;
using Borland.Vcl;

namespace CaseLimiterXmlUnit
{
    #region IXMLCasesType

    /// <summary>
    /// The root element Cases of cases.xml: MaxCases, UsedCases and one Case element a case.
    /// </summary>
    public interface IXMLCasesType : IXMLNodeCollection
    {
        int MaxCases { get; set; }
        int UsedCases { get; set; }
        IXMLCaseType this[int Index] { get; }
        IXMLCaseType Add();
    }

    public interface IXMLCaseType : IXMLNode
    {
        string Key { get; set; }
        string Description1 { get; set; }
        string Description2 { get; set; }
    }

    #endregion

    #region TXMLCasesType

    public class TXMLCasesType : TXMLNodeCollection, IXMLCasesType
    {
        public TXMLCasesType(TXMLDocument aOwnerDocument) : base(aOwnerDocument, aOwnerDocument.Document.DocumentElement, "Case")
        {
        }

        /// <summary>
        /// A missing MaxCases child reads as an empty string, which int.Parse rejects with a
        /// FormatException.
        /// </summary>
        public int MaxCases { get { return int.Parse(this.GetChildValue("MaxCases")); } set { this.SetChildValue("MaxCases", value); } }

        public int UsedCases { get { return int.Parse(this.GetChildValue("UsedCases")); } set { this.SetChildValue("UsedCases", value); } }

        /// <summary>
        /// Counts Case children only, so with MaxCases, UsedCases, Case, Case under the root, index
        /// 1 is the second Case.
        /// </summary>
        public IXMLCaseType this[int Index] { get { return new TXMLCaseType(this.FOwnerDocument, this.GetItem(Index)); } }

        public IXMLCaseType Add()
        {
            return new TXMLCaseType(this.FOwnerDocument, this.AddItem());
        }
    }

    public class TXMLCaseType : TXMLNode, IXMLCaseType
    {
        public TXMLCaseType(TXMLDocument aOwnerDocument, XmlElement aElement) : base(aOwnerDocument, aElement)
        {
        }

        public string Key { get { return this.GetChildValue("Key"); } set { this.SetChildValue("Key", value); } }

        public string Description1 { get { return this.GetChildValue("Description1"); } set { this.SetChildValue("Description1", value); } }

        public string Description2 { get { return this.GetChildValue("Description2"); } set { this.SetChildValue("Description2", value); } }
    }

    #endregion
}

namespace CaseLimiterXmlUnit.Units
{
    #region CaseLimiterXmlUnit

    [TUnitName("CaseLimiterXmlUnit")]
    public static class CaseLimiterXmlUnit
    {
        public static IXMLCasesType NewCases()
        {
            TXMLDocument Doc = new TXMLDocument();
            // The root must exist before the wrapper is built, since its constructor takes
            // DocumentElement.
            Doc.Document.AppendChild(Doc.Document.CreateElement("Cases"));
            return new TXMLCasesType(Doc);
        }

        public static IXMLCasesType LoadStreamCases(TStream Stream)
        {
            TXMLDocument Doc = new TXMLDocument();
            // Reads from the stream's current position, so a stream just written must be rewound
            // first.
            Doc.LoadFromStream(Stream);
            return new TXMLCasesType(Doc);
        }
    }

    #endregion
}
