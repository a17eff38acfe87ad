using System.IO;
using Borland.Delphi;
using Borland.Vcl;
using ICSharpCode.SharpZipLib.Zip;

namespace CYVEVIAZipFileUnit
{
    #region IZipFile

    /// <summary>
    /// A zip archive on disk whose entries are encrypted with Password.
    /// </summary>
    public interface IZipFile
    {
        string Password { get; set; }

        /// <summary>
        /// Puts the whole stream in as the entry aName, replacing it. The archive is created when
        /// missing.
        /// </summary>
        void Zip(TStream aStream, string aName);

        /// <summary>
        /// Writes the entry aName into the stream.
        /// </summary>
        void UnZip(TStream aStream, string aName);
    }

    #endregion

    #region TZipFileFactory

    [TUnitName("CYVEVIAZipFileUnit")]
    public static class TZipFileFactory
    {
        public static IZipFile GetZipFile(string aFileName)
        {
            return new TZipFile(aFileName);
        }
    }

    internal class TZipFile : IZipFile, IStaticDataSource
    {
        internal string FFileName;
        internal Stream FSource;

        public string Password { get; set; }

        internal TZipFile(string aFileName)
        {
            this.FFileName = aFileName;
        }

        public Stream GetSource()
        {
            return this.FSource;
        }

        public void Zip(TStream aStream, string aName)
        {
            ZipFile Zip = File.Exists(this.FFileName) ? new ZipFile(this.FFileName) : ZipFile.Create(this.FFileName);
            try
            {
                aStream.Position = 0;
                this.FSource = aStream;
                Zip.Password = this.Password;
                Zip.BeginUpdate();
                Zip.Add(this, aName);
                Zip.CommitUpdate();
            }
            finally { Zip.Close(); }
        }

        public void UnZip(TStream aStream, string aName)
        {
            ZipFile Zip = new ZipFile(this.FFileName);
            try
            {
                Zip.Password = this.Password;
                Zip.GetInputStream(Zip.GetEntry(aName)).CopyTo(aStream);
            }
            finally { Zip.Close(); }
        }
    }

    #endregion
}
