// Stands in for Xamarin.Android's Mono.Android (namespace Android.Util): Log, writing "X/tag: message" lines to the
// standard error stream (logcat's place).
using System;

namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string message)
        {
            string line = level + "/" + tag + ": " + message;
            Console.Error.WriteLine(line);
            return line.Length;
        }

        public static int Debug(string tag, string msg)
        {
            return Write("D", tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }

        public static int Info(string tag, string msg)
        {
            return Write("I", tag, msg);
        }

        public static int Verbose(string tag, string format, params object[] args)
        {
            return Write("V", tag, args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public static int Warn(string tag, string msg)
        {
            return Write("W", tag, msg);
        }
    }
}
