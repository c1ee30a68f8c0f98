// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): Dialog, a window shown over the current
// screen. A shown dialog is StandIn.CurrentDialog (the last one shown that is still up) until it is hidden or
// dismissed; the device reads its content view and presses its buttons. Show must run on the UI thread (else
// it throws, as on Android); Dismiss from another thread is queued to the UI thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        static readonly List<Dialog> visible = new List<Dialog>();

        bool showing;
        bool hidden;
        Window window;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        /// <summary>True from Show until Dismiss (also while hidden, as on Android).</summary>
        public bool IsShowing { get { return showing; } }

        /// <summary>Stand-in: whether Back cancels the dialog (SetCancelable).</summary>
        public bool IsCancelable { get; private set; } = true;

        /// <summary>Stand-in: the view set with SetContentView / AlertDialog SetView, or null.</summary>
        public View ContentView { get; private set; }

        /// <summary>Stand-in: the title set with SetTitle, or null.</summary>
        public string TitleText { get; private set; }

        public Window Window
        {
            get { return window ?? (window = new Window(Context)); }
        }

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        public event EventHandler ShowEvent;

        internal Action OnDismissedInternal;

        public virtual void SetTitle(string title)
        {
            TitleText = title;
        }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public void SetCancelable(bool flag)
        {
            IsCancelable = flag;
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
            if (cancel && !IsCancelable)
                IsCancelable = true;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return ContentView == null ? null : ContentView.FindViewById<T>(id);
        }

        public virtual void Show()
        {
            if (!Android.OS.Looper.IsUiThread)
                throw new Java.Lang.RuntimeException("Can't create handler inside thread " + System.Threading.Thread.CurrentThread.ManagedThreadId + " that has not called Looper.prepare()");
            lock (visible)
            {
                if (showing)
                {
                    if (hidden)
                    {
                        hidden = false;
                        visible.Remove(this);
                        visible.Add(this);
                        UpdateCurrent();
                    }
                    return;
                }
                showing = true;
                hidden = false;
                visible.Remove(this);
                visible.Add(this);
                UpdateCurrent();
            }
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            lock (visible)
            {
                if (!showing)
                    return;
                hidden = true;
                visible.Remove(this);
                UpdateCurrent();
            }
        }

        /// <summary>Dismisses the dialog; from another thread than the UI thread it is queued to the UI thread, as
        /// Android does.</summary>
        public void Dismiss()
        {
            if (!Android.OS.Looper.IsUiThread)
            {
                Android.OS.Looper.MainLooper.Enqueue(Dismiss, 0, null);
                return;
            }
            lock (visible)
            {
                if (!showing)
                    return;
                showing = false;
                hidden = false;
                visible.Remove(this);
                UpdateCurrent();
            }
            DismissEvent?.Invoke(this, EventArgs.Empty);
            OnDismissedInternal?.Invoke();
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>Stand-in: the titles of the dialog's own buttons (not of buttons in its content view).</summary>
        public virtual IList<string> ButtonTexts { get { return new string[0]; } }

        /// <summary>Stand-in: presses the dialog's own button titled <paramref name="text"/> (case-insensitive).
        /// False when it has no such button.</summary>
        public virtual bool PressButton(string text)
        {
            return false;
        }

        static void UpdateCurrent()
        {
            StandIn.CurrentDialog = visible.Count == 0 ? null : visible[visible.Count - 1];
        }
    }
}
