// Stands in for Xamarin.Android's Mono.Android (namespace Android.Webkit): WebView and WebSettings. Nothing is
// rendered; the view keeps what it was asked to show.
using Android.Content;
using Android.Widget;

namespace Android.Webkit
{
    public class WebView : FrameLayout
    {
        readonly WebSettings settings = new WebSettings();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings
        {
            get { return settings; }
        }

        // The URL last loaded, or the base URL of the data last loaded.
        public string Url { get; private set; }

        // The HTML (or other data) last loaded with LoadDataWithBaseURL, or null.
        public string Data { get; private set; }

        public string MimeType { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            Data = null;
            MimeType = null;
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl ?? "about:blank";
            Data = data;
            MimeType = mimeType;
        }

        public void ClearView()
        {
            Url = "about:blank";
            Data = null;
            MimeType = null;
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings()
        {
        }

        public bool JavaScriptEnabled { get; set; }
    }
}
