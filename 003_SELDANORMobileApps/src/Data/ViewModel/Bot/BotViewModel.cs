/*
 * Static holder for the bot chat screen's state, shared by every caller in the process: the web
 * chat connection data text, one WebView instance, a flag for the web service connection and a
 * Bundle. None of the properties validate or copy anything; each reads or writes its static field.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;

using Newtonsoft.Json;

using SELDANOR.MobileData;
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.DataObjects;
using SELDANOR.MobileData.DataObjects.Config;

using SELDANOR.MobileApps.Data;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Data.Layer;

namespace SELDANOR.MobileApps.Data.ViewModel.Bot
{
    public static class BotViewModel
    {
        private static string webChatConnectionData = string.Empty;
        /// <summary>
        /// Null until a caller stores a WebView.
        /// </summary>
        private static WebView botWebView = null;
        private static bool isConnectedToTheWebservice = false;
        private static Bundle webViewBundle = null;

        public static string WebChatConnectionData { get { return webChatConnectionData; } set { webChatConnectionData = value; } }
        public static WebView BotWebView { get { return botWebView; } set { botWebView = value; } }
        public static bool IsConnectedToTheWebservice { get { return isConnectedToTheWebservice; } set { isConnectedToTheWebservice = value; } }
        public static Bundle WebViewBundle { get { return webViewBundle; } set { webViewBundle = value; } }
    }
}
