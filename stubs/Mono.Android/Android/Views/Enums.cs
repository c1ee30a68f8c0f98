// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): GravityFlags and FocusSearchDirection.
namespace Android.Views
{
    /// <summary>
    /// Unlike Android's Gravity, Fill, FillHorizontal and FillVertical have no member here.
    /// </summary>
    [System.Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        AxisSpecified = 1,
        AxisPullBefore = 2,
        AxisPullAfter = 4,
        AxisClip = 8,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        ClipHorizontal = 8,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        ClipVertical = 128,
        Center = 17,
        Start = 8388611,
        End = 8388613
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130
    }
}
