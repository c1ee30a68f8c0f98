// Stands in for Xamarin.Android's Mono.Android (namespace Android.Graphics): PorterDuff and its Mode, a Java
// enum bound as a class with static properties.
namespace Android.Graphics
{
    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Enum
        {
            static readonly Mode srcAtop = new Mode("SRC_ATOP", 9);

            Mode(string name, int ordinal) : base(name, ordinal)
            {
            }

            public static Mode SrcAtop
            {
                get { return srcAtop; }
            }
        }
    }
}
