/*
 * Pins down the small helpers: hashing, string extensions, UTF-8 file round trips, the Seoul
 * clock, and conversions between date lists and ranges. Most assertions pair an ordinary input
 * with an edge case. These include a count longer than the string, a negative start, a null
 * string, an impossible calendar date and an index past the array end, showing what each helper
 * returns instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonLib.Encryptions;
using CommonLib.Extensions;
using CommonLib.Files;
using CommonLib.Utils;
using Xunit;

namespace CommonLib.Tests {
    public class HelperTests {
        [Fact]
        public void Sha256OfAKnownVector() {
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD",
                EncryptUtils.GetSha256Hash("abc"));
        }

        [Fact]
        public void TextHelpers() {
            Assert.Equal("ab", "abcdef".Left(2));
            Assert.Equal("abc", "abc".Left(5));
            Assert.Equal("ef", "abcdef".Right(2));
            Assert.Equal("abc", "abc".Right(5));

            Assert.Equal("bc", "abcdef".SubStringSafe(1, 2));
            // SubStringSafe gives an empty string rather than a clipped tail when start plus
            // length passes the end (4 + 5 > 6), when start is negative, or when the string is
            // null.
            Assert.Equal("", "abcdef".SubStringSafe(4, 5));
            Assert.Equal("", "abcdef".SubStringSafe(-1, 2));
            Assert.Equal("", ((string)null).SubStringSafe(0, 1));

            Assert.Equal("123", "a1-b2 가3".ToNumbersOnly());
            // Only ASCII letters survive ToEnglishAndNumbersOnly, so the Hangul character is
            // dropped along with the hyphen and the space.
            Assert.Equal("a1b23", "a1-b2 가3".ToEnglishAndNumbersOnly());
            Assert.Equal("", ((string)null).ToNumbersOnly());
            Assert.Equal("", ((string)null).ToEnglishAndNumbersOnly());

            Assert.Equal(@"it\'s a\\b", @"it's a\b".SqlString());

            Assert.Equal(new DateTime(2024, 2, 29), "20240229".ToDate());
            // ToDate accepts only the yyyyMMdd form and gives default(DateTime) for 2023-02-29,
            // which does not exist, and for the dashed form.
            Assert.Equal(default, "20230229".ToDate());
            Assert.Equal(default, "2024-02-29".ToDate());

            Assert.Equal(2, new[] { 1, 2 }.Get(1));
            Assert.Equal(0, new[] { 1, 2 }.Get(2));

            Assert.Equal("홍길", StringUtils.ReplaceMiddleCharsToStars("홍길"));
            // Two characters stay unchanged, while longer strings keep the first and last
            // character and star the rest, so four characters give two stars.
            Assert.Equal("홍**동", StringUtils.ReplaceMiddleCharsToStars("홍길순동"));
        }

        [Fact]
        public void WrittenTextReadsBackAsUtf8() {
            var path = Path.GetTempFileName();
            FileUtils.WriteText(path, "안녕하세요, CommonLib\n");
            Assert.Equal("안녕하세요, CommonLib\n", FileUtils.ReadToEnd(path));
            File.Delete(path);
        }

        [Fact]
        public void SeoulNowIsNineHoursAheadOfUtc() {
            var offset = DateUtils.SeoulNow - DateTime.UtcNow;
            Assert.InRange(offset.TotalMinutes, 9 * 60 - 1, 9 * 60 + 1);
        }

        [Fact]
        public void LoopMonthRangeCrossesTheYearEnd() {
            // The start's day of the month is kept for each step, and 2025-01-15 is still included
            // although it falls after the end date of 2025-01-01.
            Assert.Equal(new[] { new DateTime(2024, 11, 15), new DateTime(2024, 12, 15), new DateTime(2025, 1, 15) },
                DateUtils.LoopMonthRange(new DateTime(2024, 11, 15), new DateTime(2025, 1, 1)));
        }

        [Fact]
        public void DateListsAndRangesConvertBothWays() {
            var dateUtils = new DateUtils();
            // The two overlapping ranges merge into one sorted list of distinct days, from 30 June
            // to 4 July.
            var days = dateUtils.GetDateTimesByRanges(new List<(DateTime, DateTime)> {
                (new DateTime(2024, 7, 2), new DateTime(2024, 7, 4)),
                (new DateTime(2024, 6, 30), new DateTime(2024, 7, 3))
            });
            Assert.Equal(new[] { new DateTime(2024, 6, 30), new DateTime(2024, 7, 1), new DateTime(2024, 7, 2),
                new DateTime(2024, 7, 3), new DateTime(2024, 7, 4) }, days);

            // Runs of consecutive days become (first, last) pairs, and the lone 5 July becomes a
            // range that starts and ends on the same day.
            var ranges = dateUtils.GetDateTimeRangesByList(new List<DateTime> {
                new DateTime(2024, 7, 1), new DateTime(2024, 7, 2), new DateTime(2024, 7, 3),
                new DateTime(2024, 7, 5), new DateTime(2024, 7, 7), new DateTime(2024, 7, 8)
            });
            Assert.Equal(new[] {
                (new DateTime(2024, 7, 1), new DateTime(2024, 7, 3)),
                (new DateTime(2024, 7, 5), new DateTime(2024, 7, 5)),
                (new DateTime(2024, 7, 7), new DateTime(2024, 7, 8))
            }, ranges);
        }
    }
}
