/*
 * Checks that Common.HextoDecimal reads "1A" as 26 and throws FormatException when the text holds
 * a non-hex character.
 */
using System;
using Xunit;

namespace WPT_WebServiceClient.Tests
{
    public class CommonTests
    {
        [Fact]
        public void HextoDecimalReadsHexDigitsAndRejectsOtherText()
        {
            Common common = new Common();
            Assert.Equal(26, common.HextoDecimal("1A"));
            Assert.Throws<FormatException>(() => common.HextoDecimal("1G"));
        }
    }
}
