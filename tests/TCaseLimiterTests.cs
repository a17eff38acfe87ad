/*
 * Runs TCaseLimiter against real archive files in a SecurityTests folder under
 * CommonApplicationData, each test under its own archive name. Open starts every test from an
 * empty archive through the constructor's reset argument, and tests that reopen pass false to keep
 * what is stored. Calls that can raise message boxes go through TDialogs.Drive; where a second
 * argument is given, it receives each dialog, reads its text and closes it. The stored state is
 * checked by reading the cases back with ReadData, and the last tests cover number encoding, the
 * archive's password and the customer record's copy.
 */
using System;
using System.IO;
using Borland.Vcl.Units;
using CaseLimiterUnit;
using CaseLimiterXmlUnit;
using CustomerInfo2011Unit;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Security.Tests
{
    public class TCaseLimiterTests
    {
        internal const string Folder = "SecurityTests";

        internal static TCaseLimiter Open(string aFileName, int aMaxCasesCount)
        {
            // The true last argument resets the archive, so leftovers from an earlier run never
            // reach the counts.
            return new TCaseLimiter(aFileName, aMaxCasesCount, Folder, true);
        }

        internal static bool Update(TCaseLimiter aLimiter, string aKey, bool aForceDecreaseFree = false, string aDescription1 = "File")
        {
            bool Result = false;
            // Result is set inside the lambda because Drive takes only an action.
            TDialogs.Drive(() => Result = aLimiter.UpdateKey(aKey, aDescription1, "Path", aForceDecreaseFree));
            return Result;
        }

        internal static int Count(TCaseLimiter aLimiter)
        {
            return aLimiter.ReadData().GetCount();
        }

        [Fact]
        public void OpenCreatesTheArchiveUnderCommonApplicationData()
        {
            TCaseLimiter Limiter = Open("Open", 3);
            // The archive is the file name plus .bin inside Folder.
            Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Folder, "Open.bin")));
            Assert.Equal(3, Limiter.MaxCasesCount);
            Assert.Equal(0, Count(Limiter));
        }

        [Fact]
        public void ReopeningKeepsTheCasesUnlessTheMaximumChangesOrAResetIsAsked()
        {
            Update(Open("Reopen", 3), "a");
            Assert.Equal(1, Count(new TCaseLimiter("Reopen", 3, Folder, false)));
            TCaseLimiter Limiter = new TCaseLimiter("Reopen", 4, Folder, false);
            // Opening with another maximum, 4 instead of 3, drops the stored case even without a
            // reset.
            Assert.Equal(0, Count(Limiter));
            Update(Limiter, "a");
            Assert.Equal(0, Count(new TCaseLimiter("Reopen", 4, Folder, true)));
        }

        [Fact]
        public void OkToUpdateKeyWritesNothing()
        {
            TCaseLimiter Limiter = Open("Check", 1);
            Assert.True(Limiter.OkToUpdateKey("a", false));
            Assert.Equal(0, Count(Limiter));
        }

        [Fact]
        public void UpdateKeyStoresTheCaseAndShowsTheCounts()
        {
            TCaseLimiter Limiter = Open("Update", 3);
            string Msg = null;
            TDialogs.Drive(() => Assert.True(Limiter.UpdateKey("a", "File a", "Path a", false)), F => { Msg = TDialogs.MessageText(F); F.Close(); });
            // The counts follow a blank line: with a maximum of 3 and one case stored, 2 more can
            // be added, and the singular texts are used for 1.
            Assert.EndsWith("\r\n\r\n1 case is stored. 2 more cases can be added.", Msg);
            IXMLCasesType Cases = Limiter.ReadData();
            Assert.Equal("a", Cases[0].Key);
            Assert.Equal("File a", Cases[0].Description1);
            Assert.Equal("Path a", Cases[0].Description2);
            Assert.Equal(1, Cases.UsedCases);

            TDialogs.Drive(() => Limiter.UpdateKey("b", "File b", "Path b", false), F => { Msg = TDialogs.MessageText(F); F.Close(); });
            Assert.EndsWith("2 cases are stored. 1 more case can be added.", Msg);
        }

        [Fact]
        public void UpdateKeyOnlyShowMessageWhenChangeStaysSilentForAnExistingKey()
        {
            TCaseLimiter Limiter = Open("Silent", 3);
            bool Shown = false;
            TDialogs.Drive(() => Limiter.UpdateKeyOnlyShowMessageWhenChange("a", "File", "Path", false, out Shown));
            Assert.True(Shown);
            TDialogs.Drive(() => Limiter.UpdateKeyOnlyShowMessageWhenChange("a", "Other", "Path", false, out Shown));
            // The same key a second time updates the descriptions without a message, so Shown is
            // false.
            Assert.False(Shown);
            Assert.Equal("Other", Limiter.ReadData()[0].Description1);
        }

        [Fact]
        public void AFullLimiterRefusesANewKeyButTakesAnExistingOneWithoutASlot()
        {
            TCaseLimiter Limiter = Open("Full", 1);
            Assert.True(Update(Limiter, "a"));
            Assert.False(Limiter.OkToUpdateKey("b", false));
            Assert.False(Update(Limiter, "b"));
            // "A" matches "a" case-insensitively, so a full limiter takes it and only replaces its
            // descriptions: count and UsedCases stay 1.
            Assert.True(Update(Limiter, "A", false, "Renamed"));
            IXMLCasesType Cases = Limiter.ReadData();
            Assert.Equal(1, Cases.GetCount());
            Assert.Equal(1, Cases.UsedCases);
            Assert.Equal("Renamed", Cases[0].Description1);
        }

        [Fact]
        public void DeleteKeyMatchesCaseInsensitivelyAndKeepsTheSlotUsed()
        {
            TCaseLimiter Limiter = Open("Delete", 2);
            Update(Limiter, "Key");
            Limiter.DeleteKey("unknown");
            Assert.Equal(1, Count(Limiter));
            Limiter.DeleteKey("KEY");
            Assert.Equal(0, Count(Limiter));
            // DeleteKey removes the Case element but leaves UsedCases at 1; only PurgeCase lowers
            // it, as the next test shows.
            Assert.Equal(1, Limiter.ReadData().UsedCases);
        }

        [Fact]
        public void PurgeCaseFreesTheSlot()
        {
            TCaseLimiter Limiter = Open("Purge", 2);
            Update(Limiter, "a");
            Update(Limiter, "b");
            Limiter.PurgeCase(Limiter.ReadData(), 0);
            IXMLCasesType Cases = Limiter.ReadData();
            Assert.Equal("b", Cases[0].Key);
            Assert.Equal(1, Cases.GetCount());
            Assert.Equal(1, Cases.UsedCases);
        }

        [Fact]
        public void WithForcedDecreaseADeletedSlotStaysUsedUntilPurged()
        {
            TCaseLimiter Limiter = Open("Forced", 1);
            Assert.True(Update(Limiter, "a", true));
            Limiter.DeleteKey("a");
            // The forced check is expected to refuse b because DeleteKey left the slot used, while
            // the unforced one accepts it since no case is stored.
            Assert.False(Limiter.OkToUpdateKey("b", true));
            Assert.False(Update(Limiter, "b", true));
            Assert.True(Limiter.OkToUpdateKey("b", false));
            Update(Limiter, "b");
            Limiter.PurgeCase(Limiter.ReadData(), 0);
            Assert.True(Limiter.OkToUpdateKey("c", true));
        }

        [Fact]
        public void TransformNumberRoundTrips()
        {
            foreach (ushort Number in new ushort[] { 0, 1234, 22034, 65535 })
            {
                ushort Encoded = TCaseLimiter.TransformNumber(TCaseLimiter.Meta.Instance, Number, false);
                // No tested value, 0 and 65535 included, may encode to itself, and decoding with
                // true must give the value back.
                Assert.NotEqual(Number, Encoded);
                Assert.Equal(Number, TCaseLimiter.TransformNumber(TCaseLimiter.Meta.Instance, Encoded, true));
            }
        }

        [Fact]
        public void TheArchiveIsAZipWhoseEntryNeedsThePassword()
        {
            TCaseLimiter Limiter = Open("Zip", 3);
            using (ZipFile Zip = new ZipFile(Limiter.FFileName))
            {
                Assert.Equal(1, Zip.Count);
                ZipEntry Entry = Zip.GetEntry("cases.xml");
                Assert.True(Entry.IsCrypted);
                // Without the password the encrypted entry cannot be opened; the password is the
                // braced uppercase GUIDToString of PasswordGuid.
                Assert.ThrowsAny<Exception>(() => Zip.GetInputStream(Entry));
                Zip.Password = SysUtils.GUIDToString(CaseLimiterUnit.Units.CaseLimiterUnit.PasswordGuid);
                Assert.Contains("<MaxCases>3</MaxCases>", new StreamReader(Zip.GetInputStream(Entry)).ReadToEnd());
            }
        }

        [Fact]
        public void CustomerInfoRecordCopiesGetTheirOwnInfo()
        {
            TCustomerInfoRecord Record = new TCustomerInfoRecord();
            Record.__Initialize__();
            Assert.Equal(4, Record.Info.Length);
            TCustomerInfoRecord Copy = Record;
            // The assignment copies the record but both copies share one Info array until CopyInfo
            // gives Copy its own, so Record.Info[0] stays null.
            Copy.CopyInfo();
            Copy.Info[0] = "Copy";
            Assert.Null(Record.Info[0]);
        }
    }
}
