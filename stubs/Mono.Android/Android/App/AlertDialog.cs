// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): AlertDialog and its Builder: a dialog with
// a title, a message or a custom view, and up to three buttons (positive, negative, neutral). A button press runs
// its listener and then dismisses the dialog, as Android does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        sealed class ButtonInfo
        {
            public string Text;
            public IDialogInterfaceOnClickListener Listener;
            public EventHandler<DialogClickEventArgs> Handler;
        }

        static readonly int[] buttonOrder = { (int)DialogButtonType.Positive, (int)DialogButtonType.Negative, (int)DialogButtonType.Neutral };

        readonly Dictionary<int, ButtonInfo> buttons = new Dictionary<int, ButtonInfo>();

        protected internal AlertDialog(Context context)
            : base(context)
        {
        }

        /// <summary>Stand-in: the message set with SetMessage, or null.</summary>
        public string MessageText { get; private set; }

        public void SetMessage(string message)
        {
            MessageText = message;
        }

        public void SetView(View view)
        {
            SetContentView(view);
        }

        public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener)
        {
            buttons[whichButton] = new ButtonInfo { Text = text, Listener = listener };
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[whichButton] = new ButtonInfo { Text = text, Handler = handler };
        }

        public override IList<string> ButtonTexts
        {
            get
            {
                var list = new List<string>();
                foreach (int which in buttonOrder)
                    if (buttons.TryGetValue(which, out ButtonInfo b) && !string.IsNullOrEmpty(b.Text))
                        list.Add(b.Text);
                return list;
            }
        }

        public override bool PressButton(string text)
        {
            if (!IsShowing || text == null)
                return false;
            foreach (int which in buttonOrder)
            {
                if (!buttons.TryGetValue(which, out ButtonInfo b) || string.IsNullOrEmpty(b.Text))
                    continue;
                if (!string.Equals(b.Text.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
                    continue;
                if (b.Listener != null)
                    b.Listener.OnClick(this, which);
                if (b.Handler != null)
                    b.Handler(this, new DialogClickEventArgs(which));
                // The dialog is dismissed at once, inside the press. Android's AlertDialog instead
                // posts the dismissal to the UI thread's queue after the listener returns.
                Dismiss();
                return true;
            }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title;
            string message;
            View view;
            bool cancelable = true;
            readonly List<Tuple<int, string, EventHandler<DialogClickEventArgs>>> buttonList = new List<Tuple<int, string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttonList.Add(Tuple.Create((int)DialogButtonType.Positive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttonList.Add(Tuple.Create((int)DialogButtonType.Negative, text, handler));
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttonList.Add(Tuple.Create((int)DialogButtonType.Neutral, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                if (title != null)
                    dialog.SetTitle(title);
                if (message != null)
                    dialog.SetMessage(message);
                if (view != null)
                    dialog.SetView(view);
                dialog.SetCancelable(cancelable);
                foreach (var b in buttonList)
                    dialog.SetButton(b.Item1, b.Item2, b.Item3 ?? ((s, e) => { }));
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
