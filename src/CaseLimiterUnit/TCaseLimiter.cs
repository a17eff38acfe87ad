/*
 * Keeps a capped list of keyed cases in an XML document, stored as the entry cases.xml of a
 * password-protected zip file under the common application data folder. Every operation reads the
 * whole document with ReadData, changes it in memory and writes it all back with WriteData, so
 * nothing is cached between calls. Each entry has a key, matched case-insensitively, and two
 * descriptions. The document also holds MaxCases, the cap on stored entries, and UsedCases, which
 * DeleteKey does not lower; UsedCases minus the entry count gives the reusable slots.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using Licensestrings;
using CYVEVIAMessagesUnit;
using CYVEVIAZipFileUnit;
using CaseLimiterXmlUnit;
using CaseLimiterFormUnit;

namespace CaseLimiterUnit
{
    #region TCaseLimiter

    [TUnitName("CaseLimiterUnit")]
    public partial class TCaseLimiter
    {
        /// <summary>
        /// Full path of the .bin file, fixed by the constructor; OpenZip opens it on every read and
        /// write.
        /// </summary>
        internal string FFileName;


        internal void CreateCaseCountFile(int aMaxCasesCount)
        {
            // Creates any missing folders on the path first, since the application's subfolder may
            // not exist yet.
            SysUtils.ForceDirectories(SysUtils.ExtractFilePath(this.FFileName));
            
            // A new document has no entries, so all aMaxCasesCount cases are free and none are
            // reusable.
            IXMLCasesType Cases = CaseLimiterXmlUnit.Units.CaseLimiterXmlUnit.NewCases();
            Cases.MaxCases = aMaxCasesCount;
            Cases.UsedCases = 0;
            this.WriteData(Cases);
        }

        internal void WriteData(IXMLCasesType Cases)
        {
            // Each write opens its own zip handle; setting it to null in finally drops the
            // interface reference.
            TMemoryStream MS; IZipFile ZipFile = this.OpenZip();
            try
            {
                MS = new TMemoryStream();
                try
                {
                    // The whole owner document is saved, not just the cases node, under the same
                    // entry name that ReadData unzips.
                    Cases.GetOwnerDocument().SaveToStream(MS);
                    ZipFile.Zip(MS, "cases.xml");
                }
                finally { MS.Free(); }
            }
            finally { ZipFile = null; }

        }

        internal IXMLCasesType ReadData()
        {
            IXMLCasesType Result;
            
            TMemoryStream MS; 
            IZipFile ZipFile = this.OpenZip();
            try
            {
                MS = new TMemoryStream();
                try
                {
                    ZipFile.UnZip(MS, "cases.xml");
                    // After UnZip writes into the stream it is rewound to the start, so the loader
                    // parses the data from its beginning.
                    MS.Position = 0;
                    Result = CaseLimiterXmlUnit.Units.CaseLimiterXmlUnit.LoadStreamCases(MS);
                }
                finally { MS.Free(); }
            }
            finally { ZipFile = null; }

            return Result; 
        }

        internal IZipFile OpenZip()
        {
            IZipFile Result;
            
            Result = TZipFileFactory.GetZipFile(this.FFileName);
            // The password is the string form of PasswordGuid and is the same for every read and
            // write.
            Result.Password = SysUtils.GUIDToString(CaseLimiterUnit.Units.CaseLimiterUnit.PasswordGuid);
            return Result; 
        }

        internal int FindKey(IXMLCasesType Cases, string aKey)
        {
            int Result;
            
            int I; 
            
            Result = -1;
            for (I = 0; I <= Cases.GetCount() - 1; I++)
            {
                // Keys match without regard to case and the first match wins; -1 is returned when
                // none matches.
                if (SysUtils.AnsiSameText(Cases[I].Key, aKey))
                {
                    Result = I;
                    break; 
                }
                
            }
            return Result; 
        }

        /// <summary>
        /// Shared by the check and update methods: with Update false it only reports whether the
        /// key could be stored, and writes nothing.
        /// </summary>
        internal bool DoUpdateKey(string aKey, string aDescription1, string aDescription2, bool aForceDecreaseFree, bool Update)
        {
            bool Result;
            
            int I; 
            IXMLCasesType Cases; IXMLCaseType NewCase;
            
            Result = false;
            Cases = this.ReadData();
            try
            {
                I = this.FindKey(Cases, aKey);
                // A key already present always succeeds, even with no free slots, because it takes
                // no new slot.
                if (I != -1)
                {
                    if (Update)
                    {
                        Cases[I].Description1 = aDescription1;
                        Cases[I].Description2 = aDescription2;
                        this.WriteData(Cases);
                    }
                    
                    Result = true;
                }
                else if (Cases.MaxCases - Cases.GetCount() > 0)
                {
                    // A new key needs a free slot (MaxCases above the entry count). With
                    // aForceDecreaseFree it also needs UsedCases below MaxCases, so the key must
                    // take a slot never counted as used.
                    if (!aForceDecreaseFree || Cases.MaxCases - Cases.UsedCases > 0)
                    {
                        if (Update)
                        {
                            NewCase = Cases.Add();
                            NewCase.Key = aKey;
                            NewCase.Description1 = aDescription1;
                            NewCase.Description2 = aDescription2;
                            // A forced add always raises UsedCases by one; otherwise UsedCases
                            // rises only when the entry count passes it. Example: MaxCases 10,
                            // UsedCases 7 and 5 entries: a normal add gives 6 entries with
                            // UsedCases still 7, using a reusable slot, while a forced add gives
                            // UsedCases 8.
                            if (aForceDecreaseFree)
                                Cases.UsedCases = Cases.UsedCases + 1;
                            else
                                Cases.UsedCases = Borland.Vcl.Units.Math.Max(Cases.UsedCases, Cases.GetCount());
                            this.WriteData(Cases);
                        }
                        
                        Result = true;
                    }
                    
                }
                
            }
            finally { Cases = null; }
            return Result; 
        }

        internal void ShowUpdateKeyMessage()
        {
            string Msg; 
            IXMLCasesType Cases;
            
            // The text is a fixed line, then the stored count and the free count, each using a
            // singular wording when its number is 1.
            Msg = Licensestrings.Units.Licensestrings.sCaseLimitMessage5 + "\r\n" + "\r\n";
            // Reads the file again, so the counts reflect what was just written.
            Cases = this.ReadData();
            try
            {
                if (Cases.GetCount() == 1)
                    Msg += Licensestrings.Units.Licensestrings.sCaseLimitMessage1;
                else
                    Msg += SysUtils.Format(Licensestrings.Units.Licensestrings.sCaseLimitMessage2, new object[]
                                                                                                        {
                                                                                                            Cases.GetCount()});
                
                if (Cases.MaxCases - Cases.GetCount() == 1)
                    Msg += " " + Licensestrings.Units.Licensestrings.sCaseLimitMessage3;
                else
                    Msg += " " + SysUtils.Format(Licensestrings.Units.Licensestrings.sCaseLimitMessage4, new object[]
                                                                                                             {
                                                                                                                 Cases.MaxCases - Cases.GetCount()});
                
            }
            finally { Cases = null; }
            TMEPMessages.ErrMsg(TErrMsgKind.Information, 1502, Msg, "", "");
        }

        internal int GetMaxCasesCount()
        {
            // Each call opens and reads the whole file.
            return this.ReadData().MaxCases;
        }

        public TCaseLimiter(string aFileName, int aMaxCasesCount, string ApplicationFolder, bool ResetFile)
        {
            string DataFolder; 
            // Falls back to the system directory when no common application data folder is
            // reported.
            DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (string.IsNullOrEmpty(DataFolder))
                DataFolder = Environment.SystemDirectory;

            if (string.IsNullOrEmpty(DataFolder))
                throw new Exception("TCaseLimiter.Create: GetWindowsSystemFolder returns nothing.");

            DataFolder = SysUtils.IncludeTrailingPathDelimiter(DataFolder);
            // The path is the data folder, then ApplicationFolder, then aFileName plus .bin, with
            // a delimiter ensured after each folder part.
            this.FFileName = SysUtils.IncludeTrailingPathDelimiter(DataFolder + ApplicationFolder) + aFileName + ".bin";
            // The file check comes before MaxCasesCount, which reads the file, so a missing file
            // is never read. A changed cap writes a fresh document with no entries and UsedCases
            // 0.
            if (ResetFile || !SysUtils.FileExists(this.FFileName) || this.MaxCasesCount != aMaxCasesCount)
                this.CreateCaseCountFile(aMaxCasesCount);
            
        }

        public bool OkToUpdateKey(string aKey, [DefaultParameterValue(false)] bool aForceDecreaseFree)
        {
            // A dry run: the descriptions are unused and nothing is written or shown.
            return this.DoUpdateKey(aKey, "", "", aForceDecreaseFree, false);
        }

        public bool UpdateKey(string aKey, string aDescription1, string aDescription2, [DefaultParameterValue(false)] bool aForceDecreaseFree)
        {
            bool Result;
            
            // On success the counts message appears every time, even when an existing key only had
            // its descriptions refreshed.
            Result = this.DoUpdateKey(aKey, aDescription1, aDescription2, aForceDecreaseFree, true);
            if (Result)
                this.ShowUpdateKeyMessage();
            
            return Result; 
        }

        public bool UpdateKeyOnlyShowMessageWhenChange(string aKey, string aDescription1, string aDescription2, bool aForceDecreaseFree, out bool MessageWasShown)
        {
            bool Result;
            
            int OldUsedCases; int OldFreeCases; int OldReusableCases; int NewUsedCases; 
            int NewFreeCases; int NewReusableCases; IXMLCasesType Cases;
            
            MessageWasShown = false;

            // The counters are taken from two separate reads of the file, one before and one after
            // the update.
            Cases = this.ReadData();
            OldUsedCases = Cases.UsedCases;
            OldFreeCases = Cases.MaxCases - Cases.GetCount();
            OldReusableCases = Cases.UsedCases - Cases.GetCount();

            
            Result = this.DoUpdateKey(aKey, aDescription1, aDescription2, aForceDecreaseFree, true);

            if (Result)
            {
                Cases = this.ReadData();
                NewUsedCases = Cases.UsedCases;
                NewFreeCases = Cases.MaxCases - Cases.GetCount();
                NewReusableCases = Cases.UsedCases - Cases.GetCount();
                // Refreshing an existing key changes none of the three counts, so no message
                // appears; adding a key lowers the free count, so the message does appear.
                if (OldUsedCases != NewUsedCases || OldFreeCases != NewFreeCases || OldReusableCases != NewReusableCases)
                {
                    this.ShowUpdateKeyMessage();
                    MessageWasShown = true;
                }
                
            }

            return Result; 
        }

        public void DeleteKey(string aKey)
        {
            int I; 
            IXMLCasesType Cases;
            
            Cases = this.ReadData();
            try
            {
                I = this.FindKey(Cases, aKey);
                if (I != -1)
                {
                    // UsedCases is not lowered, so both the free and the reusable counts rise by
                    // one; an unknown key leaves the file untouched.
                    Cases.Delete(I);
                    this.WriteData(Cases);
                }
                
            }
            finally { Cases = null; }
        }

        public void ShowCases(string aColumnHeader1, string aColumnHeader2, string aHelpTopic, [DefaultParameterValue(false)] bool FileBasedKeys)
        {
            // The dialog receives a fresh read of the file and works on that copy.
            TCaseLimiterForm.ShowDlg(TCaseLimiterForm.Meta.Instance, this, this.ReadData(), aColumnHeader1, aColumnHeader2, aHelpTopic, FileBasedKeys);
        }

        [TMethod(4)]
        public static ushort TransformNumber(TCaseLimiter.Meta Self, ushort aNumber, bool Decode)
        {
            ushort Result;
            
            // Encoding subtracts the offset and then XORs, and decoding XORs and then adds the
            // offset back. The two directions therefore undo each other, with the 16-bit value
            // wrapping around in unchecked arithmetic.
            if (!Decode)
                aNumber -= 22034;
            
            Result = (ushort)(aNumber ^ 17493);
            if (Decode)
                Result += 22034;
            
            return Result; 
        }

        public void PurgeCase(IXMLCasesType aCases, int aIndex)
        {
            // Unlike DeleteKey, this lowers UsedCases, so the slot becomes free but not reusable.
            // The caller's whole document, including any other changes in it, replaces the stored
            // one. aIndex must be a valid entry index.
            aCases.Delete(aIndex);
            aCases.UsedCases = aCases.UsedCases - 1;
            this.WriteData(aCases);
        }

        [System.ComponentModel.Browsable(false)]
        public int MaxCasesCount
        {
            get
            {
                // Reads the file on every access, which the constructor relies on when it compares
                // caps.
                return this.GetMaxCasesCount();
            }
            
        }
    }

    #endregion
}
