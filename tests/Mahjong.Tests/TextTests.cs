/*
 * Checks three text helpers: the CSV localization table, number formatting with dots, and the
 * splitting of webview message URLs into parts.
 */
using Xunit;

namespace Mahjong.Tests
{
    public class TextTests
    {
        [Fact]
        public void LocalizationTableReadsQuotedCellsEscapesAndFallsBack()
        {
            var dic = new EasyLocalizationDic();
            // The first row names the languages. Quoted cells keep commas, doubled quotes become
            // one quote, a backslash-n becomes a newline, and "" is an empty cell.
            dic.parseCVS("game.localization,English,Italiano\n" +
                         "hello,\"Hello, you\",Ciao\n" +
                         "two,line\\none,\"\"\n" +
                         "quote,\"say \"\"hi\"\"\",x\n" +
                         "lead,\",comma first\",y");

            Assert.Equal("Hello, you", dic.GetText("English", "hello"));
            Assert.Equal("Ciao", dic.GetText("Italiano", "hello"));
            Assert.Equal(",comma first", dic.GetText("English", "lead"));
            Assert.Equal("line\none", dic.GetText("English", "two"));
            Assert.Equal("", dic.GetText("Italiano", "two"));
            // An unknown language falls back to the first language column, and a missing key
            // returns "!-missing-!".
            Assert.Equal("Hello, you", dic.GetText("Klingon", "hello"));
            Assert.Equal("!-missing-!", dic.GetText("English", "missing"));
            Assert.True(dic.ContainsLanguage("Italiano"));
            Assert.False(dic.Contains("English", "missing"));
        }

        /// <summary>
        /// A dot goes between each group of three digits counted from the right, and the minus sign
        /// stays in front.
        /// </summary>
        [Theory]
        [InlineData(0, "0")]
        [InlineData(999, "999")]
        [InlineData(1000, "1.000")]
        [InlineData(1234567, "1.234.567")]
        [InlineData(-1234, "-1.234")]
        [InlineData(-123, "-123")]
        public void NumbersGetDotsEveryThreeDigits(int value, string text)
        {
            Assert.Equal(text, FormatNumbers.IntToString(value));
        }

        [Fact]
        public void WebViewMessagesSplitIntoSchemePathAndUnescapedArguments()
        {
            // A repeated key keeps its last value (a=2), %20 is unescaped to a space, and a key
            // with no value is left out.
            var message = new UniWebViewMessage("uniwebview://close?a=1&b=hello%20world&c&a=2");
            Assert.Equal("uniwebview", message.scheme);
            Assert.Equal("close", message.path);
            Assert.Equal("2", message.args["a"]);
            Assert.Equal("hello world", message.args["b"]);
            Assert.False(message.args.ContainsKey("c"));
            // The url argument keeps its own colon and slashes.
            Assert.Equal("https://example.com/a", new UniWebViewMessage("uniwebview://open?url=https://example.com/a").args["url"]);

            // Text with no scheme leaves both scheme and args null.
            var bad = new UniWebViewMessage("no scheme here");
            Assert.Null(bad.scheme);
            Assert.Null(bad.args);
        }
    }
}
