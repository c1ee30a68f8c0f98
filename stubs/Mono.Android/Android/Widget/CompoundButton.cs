// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): CompoundButton, CheckBox and Switch.
// Checked raises CheckedChange when it changes; a click toggles it, as on Android.
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        /// <summary>
        /// Both drawables are plain objects fixed at construction and cannot be replaced in this
        /// stub, unlike Android, where the thumb and track drawables can be set.
        /// </summary>
        public Drawable ThumbDrawable { get; } = new Drawable();

        public Drawable TrackDrawable { get; } = new Drawable();
    }
}
