/*
 * Pins down shared utility behaviour by calling the libraries directly, with no fixture or shared
 * state. String lookup is checked for its fallbacks, text operations and message arguments; the
 * legacy string encryption for round trips under both encryption types; conversions for key/ID and
 * boolean rules; the keyed collection for keys that stay with their items; and date helpers for
 * month-end and week arithmetic.
 */
using System;
using DG.Common.Utils.Encryption;
using DG.Resources;
using DG.Utils;
using Xunit;
using General = DG.Utils.Conversion.General;

namespace DG.Utils.Tests
{
    public class FrameworkRulesTests
    {
        [Fact]
        public void StringGet_UnknownKeyFallsBackToKey_KnownKeyGivesText()
        {
            // An unknown key comes back as the key text itself rather than null or empty.
            Assert.Equal("NoSuchKeyAnywhere", Strings.StringGet("frmNobody", "NoSuchKeyAnywhere"));
            // A shared text serves every form; keys ignore case.
            Assert.Equal("Please wait", Strings.StringGet("frmAnyForm", "pleasewait"));
            // A form's own text wins over the shared one (DateTimePicker holds the format strings).
            Assert.Equal("yyyy", Strings.StringGet("DateTimePicker", "DateTimeFormatYear"));
        }

        [Fact]
        public void StringGet_OpsAndArguments()
        {
            // Each Ops value reworks the looked-up text: three dots appended, a colon added, the
            // ampersand removed, and for the key SelectAll the expected text has a space between
            // the words.
            Assert.Equal("Please wait...", Strings.StringGet("frmX", "PleaseWait", Ops.AppendThreeDots));
            Assert.Equal("Name:", Strings.ControlStringGet("frmX", "Name", null, Ops.Colon));
            Assert.Equal("Save", Strings.StringGet("frmX", "&Save", Ops.StripAmpersand));
            Assert.Equal("Select All", Strings.StringGet("frmX", "SelectAll", Ops.WhiteSpace));
            // The extra argument fills the message's placeholder.
            Assert.Equal("An error occurred in a background task: boom",
                Strings.StringGet("frmX", "ExceptionOccurredInBackgroundTask", Ops.NORMAL, "boom"));
            // A missing message keeps its values.
            Assert.Equal("MissingMessage 3, x", Strings.MessageStringGet("frmX", "MissingMessage", 3, "x"));
            // Splitting cuts the message at its placeholder, giving the text before and after {0}.
            Assert.Equal(new[] { "End after ", " occurrences" }, Strings.MessageStringSplit("End after {0} occurrences"));
        }

        [Fact]
        public void SimpleCrypt_RoundTrips_BothTypes()
        {
            const string key = "key text as it stands";
            // Type 1 output must be Base64: Convert.FromBase64String below throws FormatException
            // if it is not.
            string enc = Legacy.SimpleCrypt(1, "Secret#Pwd1", key, true);
            Assert.NotEqual("Secret#Pwd1", enc);
            Convert.FromBase64String(enc);
            Assert.Equal("Secret#Pwd1", Legacy.SimpleCrypt(1, enc, key, false));
            // Type 0 must round-trip too.
            Assert.Equal("abc", Legacy.SimpleCrypt(0, Legacy.SimpleCrypt(0, "abc", key, true), key, false));
            // Decrypting with a different key must not give the plaintext back.
            Assert.NotEqual("Secret#Pwd1", Legacy.SimpleCrypt(1, enc, "another key", false));
            // Hidden key strings are passed on as they stand.
            Assert.Equal("ÅäòÞ", Legacy.UnMangle("ÅäòÞ"));
        }

        [Fact]
        public void Conversions_KeysAndBooleans()
        {
            // IDToKey and KeyToID round-trip negative IDs too; a key that does not parse throws
            // FormatException.
            Assert.Equal(42, General.KeyToID(General.IDToKey(42)));
            Assert.Equal(-7, General.KeyToID(General.IDToKey(-7)));
            Assert.Throws<FormatException>(() => General.KeyToID("KX"));
            // "Yes" and "-1" count as true, "0" and the empty string as false; true converts to
            // -1.
            Assert.True(General.ConvertStringToBool("Yes"));
            Assert.True(General.ConvertStringToBool("-1"));
            Assert.False(General.ConvertStringToBool("0"));
            Assert.False(General.ConvertStringToBool(""));
            Assert.Equal(-1, General.BoolToVBInt(true));
        }

        /// <summary>
        /// Smallest ICoCollectable for the collection test; ToString returns Name, which the sort
        /// compares.
        /// </summary>
        private class Item : ICoCollectable
        {
            public string Name;
            public override string ToString() { return Name; }
        }

        [Fact]
        public void CoCollection_KeysFollowItemsThroughSortAndRemove()
        {
            var col = new CoCollection<Item>();
            // Keyed access is turned on before any Add that passes a key.
            col.EnableKeyedAccess();
            // Add returns the new item's index: 0, then 1.
            Assert.Equal(0, col.Add(new Item { Name = "b" }, "KeyB"));
            Assert.Equal(1, col.Add(new Item { Name = "a" }, "KeyA"));
            // Keys are unique without regard to case, so "keya" clashes with "KeyA".
            Assert.Throws<ArgumentException>(() => col.Add(new Item { Name = "c" }, "keya"));
            // After sorting by name, "a" is first, yet the key "keyb" still finds item "b".
            col.Sort((l, r) => l.ToString().CompareTo(r.ToString()));
            Assert.Equal("a", col[0].Name);
            Assert.Equal("b", col.get_ItemByKey("keyb").Name);
            // Removing index 0 takes item "a" and its key away, leaving "b" at index 0.
            col.Remove(0);
            Assert.False(col.ContainsKey("KeyA"));
            Assert.Equal("b", col.get_Item(0).Name);
        }

        [Fact]
        public void DateUtils_LastDayOfMonthSchedules()
        {
            var jan31 = new DateTime(2026, 1, 31, 8, 30, 0);
            // A day in the following month moves to that month's last day, keeping the time of
            // day.
            Assert.Equal(new DateTime(2026, 2, 28, 8, 30, 0), DateUtils.CalculateLastDayOfMonth(jan31.AddDays(1)));
            // "ldom" adds months and lands on the last day of the target month, even when that
            // month has fewer days than the start month.
            Assert.Equal(new DateTime(2026, 4, 30, 8, 30, 0), DateUtils.DateAdd("ldom", 3, jan31));
            // "ww" adds whole weeks: 2 weeks is 14 days, time of day unchanged.
            Assert.Equal(new DateTime(2026, 2, 14, 8, 30, 0), DateUtils.DateAdd("ww", 2, jan31));
            // Truncating to Day drops the time, leaving midnight.
            Assert.Equal(jan31.Date, DateUtils.DateTruncate(jan31, DateUtils.DatePart.Day));
        }
    }
}
