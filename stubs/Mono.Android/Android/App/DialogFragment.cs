// Stands in for Xamarin.Android's Mono.Android (namespace Android.App): DialogFragment, a fragment that shows a
// Dialog (OnCreateDialog) while it is started; dismissing the dialog removes the fragment.
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Shows its Dialog while started and removes itself once the dialog is dismissed.
    /// </summary>
    public class DialogFragment : Fragment
    {
        bool dismissing;
        bool viewDestroyed;

        public DialogFragment()
        {
        }

        public Dialog Dialog { get; private set; }

        /// <summary>
        /// Unlike Android, setting this once the dialog exists does not reach it.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public void Show(FragmentManager manager, string tag)
        {
            dismissing = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public void Dismiss()
        {
            DismissInternal();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (Dialog == null)
                return;
            // Android throws when this view already has a parent; this stub sets it anyway.
            if (View != null)
                Dialog.SetContentView(View);
            Dialog.SetCancelable(Cancelable);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null)
            {
                viewDestroyed = false;
                Dialog.Show();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            if (Dialog != null)
                Dialog.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                viewDestroyed = true;
                Dialog dialog = Dialog;
                Dialog = null;
                dialog.Dismiss();
            }
        }

        internal void CreateDialogForView()
        {
            Dialog = OnCreateDialog(null);
            if (Dialog != null)
                Dialog.OnDismissedInternal = OnDialogDismissed;
        }

        void OnDialogDismissed()
        {
            if (!viewDestroyed)
                DismissInternal();
        }

        void DismissInternal()
        {
            if (dismissing)
                return;
            dismissing = true;
            if (Dialog != null)
            {
                Dialog dialog = Dialog;
                dialog.OnDismissedInternal = null;
                dialog.Dismiss();
                dialog.OnDismissedInternal = OnDialogDismissed;
            }
            viewDestroyed = true;
            if (FragmentManager != null)
                FragmentManager.BeginTransaction().Remove(this).Commit();
        }
    }
}
