/*
 * Exercises string, time and buffer helpers by checking their outputs on small fixed inputs. The
 * time test also swaps the current culture to show that formatting and parsing do not depend on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IOCP.Server;
using NetMessageCommon;
using Xunit;

namespace NetCommon.Tests
{
    public class UtilTests
    {
        [Fact]
        public void StringUtilCutsJoinsAndConverts()
        {
            // Cutting to 5 keeps two characters and adds "...", so the result is exactly 5 long;
            // strings already within the limit come back unchanged.
            Assert.Equal("ab...", StringUtil.CutOff("abcdef", 5));
            Assert.Equal("abc", StringUtil.CutOff("abc", 5));
            // An empty first part gives just the second part, with no leading separator.
            Assert.Equal("b", StringUtil.Concat("", "b", ","));
            Assert.Equal("a,b", StringUtil.Concat("a", "b", ","));
            Assert.Equal("a,b,c", StringUtil.AssmbleCommaSplitString("a", "b", "c"));
            // In "a中b" the two Latin letters count as ASCII and the Chinese character counts as
            // other.
            Assert.Equal(2, StringUtil.GetAsciiLetterCount("a中b"));
            Assert.Equal(1, StringUtil.GetOtherLetterCount("a中b"));

            List<StringStringKeyValue> list = StringUtil.ConvertToStringStringKeyValueList(new string[] { "k1", "k2" }, new string[] { "v1", "v2" });
            Dictionary<string, string> dict = StringUtil.ConvertToDict(list);
            Assert.Equal("v2", dict["k2"]);
            // Repeated keys make the dictionary conversion throw ArgumentException.
            Assert.Throws<ArgumentException>(() => StringUtil.ConvertToDict(StringUtil.ConvertToStringStringKeyValueList(new string[] { "k", "k" }, new string[] { "1", "2" })));
        }

        [Fact]
        public void StringUtilSplitsTextAroundHtmlTags()
        {
            // Text outside tags becomes an untagged part, and a tagged span keeps both its full
            // text and its inner text.
            List<StringUtil.HtmlFormatTagInfo> parts = StringUtil.GetSubStringWithHtmlFormatTag("x<B>ab</B>y");

            Assert.Equal(3, parts.Count);
            Assert.Null(parts[0].tag);
            Assert.Equal("x", parts[0].contextAll);
            Assert.Equal("B", parts[1].tag);
            Assert.Equal("<B>ab</B>", parts[1].contextAll);
            Assert.Equal("ab", parts[1].contextBetweenTag);
            Assert.Equal("y", parts[2].contextAll);

            // A nested tag stays inside its outer tag's part and is not split out on its own.
            parts = StringUtil.GetSubStringWithHtmlFormatTag("<B><I>x</I></B>y");
            Assert.Equal(2, parts.Count);
            Assert.Equal("<I>x</I>", parts[0].contextBetweenTag);
            Assert.Equal("y", parts[1].contextAll);

            // A tag with no closing partner leaves the whole string as one untagged part.
            parts = StringUtil.GetSubStringWithHtmlFormatTag("a<B>b");
            Assert.Equal("a<B>b", Assert.Single(parts).contextAll);

            string tag;
            // The tag name stops at '=', so attribute values are not part of it.
            Assert.True(StringUtil.GetHtmlFormatTag("<color=red>a</color>", 0, out tag));
            Assert.Equal("color", tag);
            // A '<' with no closing '>' throws.
            Assert.Throws<Exception>(() => StringUtil.GetHtmlFormatTag("a<b", 0, out tag));
        }

        [Fact]
        public void TimeUtilConvertsAndCompares()
        {
            // The added ticks give the time sub-second precision, so the round trip has to keep
            // every tick.
            DateTime time = new DateTime(2020, 1, 2, 3, 4, 5).AddTicks(1234567);
            Assert.Equal(time, TimeUtil.StringToDateTime(TimeUtil.DateTimeToString(time)));
            // Text that cannot be parsed yields DateTime.MinValue instead of throwing.
            Assert.Equal(DateTime.MinValue, TimeUtil.StringToDateTime("not a time"));
            Assert.Equal("20200102030405", TimeUtil.DateTimeToCompactString(time));
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), TimeUtil.CompactStringToDateTime("20200102030405"));

            CultureInfo culture = CultureInfo.CurrentCulture;
            // A culture using '.' for both separators shows whether the string format follows the
            // current culture.
            CultureInfo dotted = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dotted.DateTimeFormat.DateSeparator = ".";
            dotted.DateTimeFormat.TimeSeparator = ".";
            CultureInfo.CurrentCulture = dotted;
            try
            {
                Assert.Equal(time, TimeUtil.StringToDateTime(TimeUtil.DateTimeToString(time)));
            }
            finally
            {
                // The original culture is restored even if the assertion fails, so later tests are
                // not affected.
                CultureInfo.CurrentCulture = culture;
            }

            // Zero maps to 1970-01-01.
            Assert.Equal(new DateTime(1970, 1, 1), TimeUtil.Double2DateTime(0));
            Assert.Equal(new DateTime(1970, 1, 2), TimeUtil.Double2DateTime(TimeUtil.DateTime2Double(new DateTime(1970, 1, 2))));
            Assert.Equal(1.5, TimeUtil.TimeSpanInSecond(time, TimeUtil.TimeAddSeconds(time, 1.5)));

            Assert.Equal(-1, TimeUtil.Compare(10, 20));
            Assert.True(TimeUtil.Between(10, 30, 20));
            // The start boundary itself counts as outside the range.
            Assert.False(TimeUtil.Between(10, 30, 10));
            // With the bounds reversed, no value falls between them.
            Assert.False(TimeUtil.Between(30, 10, 20));
            Assert.True(TimeUtil.Between(TimeUtil.Now() - 60, TimeUtil.Now() + 60));
        }

        [Fact]
        public void DynamicBufferManagerGrowsAndDropsFromTheFront()
        {
            // Writing 3 bytes from offset 1 into a 4-byte buffer leaves 1 byte spare; the next
            // 3-byte write makes the buffer grow while keeping order.
            DynamicBufferManager buffer = new DynamicBufferManager(4);
            buffer.WriteBuffer(new byte[] { 9, 1, 2, 3 }, 1, 3);
            Assert.Equal(1, buffer.GetReserveCount());

            buffer.WriteBuffer(new byte[] { 4, 5, 6 }, 0, 3);
            Assert.Equal(6, buffer.GetDataCount());
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, buffer.Buffer[0..6]);

            // Clear(2) drops the two oldest bytes and shifts the rest to the front.
            buffer.Clear(2);
            Assert.Equal(new byte[] { 3, 4, 5, 6 }, buffer.Buffer[0..4]);
            Assert.Equal(4, buffer.GetDataCount());

            buffer.SetBufferSize(10);
            Assert.Equal(10, buffer.Buffer.Length);
            Assert.Equal(new byte[] { 3, 4, 5, 6 }, buffer.Buffer[0..4]);

            // Clearing more bytes than are held empties the buffer without throwing.
            buffer.Clear(10);
            Assert.Equal(0, buffer.GetDataCount());
        }
    }
}
