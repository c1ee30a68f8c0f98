// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): IDialogInterface and its click
// listener. (DialogButtonType is declared in Android.App here; see Android/App/DialogButtonType.cs.)
using Android.Runtime;

namespace Android.Content
{
    public interface IDialogInterface : IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
