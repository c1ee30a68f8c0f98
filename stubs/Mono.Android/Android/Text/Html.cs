// Stands in for Xamarin.Android's Mono.Android (namespace Android.Text): Html.FromHtml, giving the text without tags
// (line breaks for <br> and block ends, entities decoded).
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public class Html : Java.Lang.Object
    {
        public static ISpanned FromHtml(string source)
        {
            return FromHtml(source, FromHtmlOptions.ModeLegacy);
        }

        /// <summary>
        /// The flags are ignored, so ModeCompact still separates blocks by two line breaks, as
        /// Android's legacy mode does. The result carries no spans, such as bold or links.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            string text = source ?? string.Empty;
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*/\s*(p|div|h[1-6]|li)\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(script|style)[^>]*>.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = WebUtility.HtmlDecode(text);
            return new PlainText(text.Trim(' ', '\n'));
        }
    }

    [System.Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63,
        OptionUseCssColors = 256
    }
}
