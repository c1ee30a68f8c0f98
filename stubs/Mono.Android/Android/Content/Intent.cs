// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): Intent, a description of an operation
// to perform (action, data, type, flags, extras, and the component it is meant for).
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            // The context is ignored: the package comes from the manifest, where Android takes the
            // given context's package name.
            SetComponentType(type);
        }

        public Intent(Intent o)
        {
            if (o == null)
                return;
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            Component = o.Component;
            ComponentType = o.ComponentType;
            if (o.extras != null)
                extras = new Bundle(o.extras);
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public ComponentName Component { get; private set; }

        /// <summary>Stand-in: the class an explicit intent targets (new Intent(context, typeof(X))), or null.</summary>
        internal Type ComponentType { get; private set; }

        /// <summary>The extras, or null when none was put.</summary>
        public Bundle Extras { get { return extras == null ? null : new Bundle(extras); } }

        internal IEnumerable<KeyValuePair<string, object>> ExtraEntries
        {
            get { return extras == null ? (IEnumerable<KeyValuePair<string, object>>)new KeyValuePair<string, object>[0] : extras.Entries; }
        }

        internal void SetComponentType(Type type)
        {
            ComponentType = type;
            Component = type == null ? null : new ComponentName(AppManifest.Package, ComponentName.JavaNameOf(type));
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtraRaw(ExtraIntent, target);
            if (title != null)
                chooser.PutExtraRaw(ExtraTitle, title);
            if (target != null)
                chooser.Flags = target.Flags & (ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.GrantPersistableUriPermission);
            return chooser;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>Sets the data and clears the type, as Android does.</summary>
        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        /// <summary>Sets the type and clears the data, as Android does.</summary>
        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return PutExtraRaw(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return PutExtraRaw(name, value);
        }

        public Intent PutExtra(string name, bool value)
        {
            return PutExtraRaw(name, value);
        }

        Intent PutExtraRaw(string name, object value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.PutRaw(name, value);
            return this;
        }

        public bool HasExtra(string name)
        {
            return extras != null && extras.ContainsKey(name);
        }

        public string GetStringExtra(string name)
        {
            return GetRaw(name) as string;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object v = GetRaw(name);
            return v is int i ? i : defaultValue;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            object v = GetRaw(name);
            return v is bool b ? b : defaultValue;
        }

        internal object GetRaw(string name)
        {
            return extras == null ? null : extras.GetRaw(name);
        }

        public override string ToString()
        {
            return "Intent { " + Android.Runtime.StandIn.Describe(this) + " }";
        }
    }
}
