// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): FrameLayout, LinearLayout, RelativeLayout
// and ScrollView with their layout parameters.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height)
        {
            return new LayoutParams(width, height);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;

        public void SetGravity(GravityFlags gravity)
        {
            // The flags are kept exactly as passed in this stub, while Android's setGravity adds
            // Start when no horizontal flag is given and Top when no vertical one is.
            Gravity = gravity;
        }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Vertical
                ? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height)
        {
            return new LayoutParams(width, height);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height)
        {
            return new LayoutParams(width, height);
        }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            const int True = -1;

            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
                rules[verb] = True;
            }

            public void AddRule(LayoutRules verb, int subject)
            {
                rules[verb] = subject;
            }

            public void RemoveRule(LayoutRules verb)
            {
                rules.Remove(verb);
            }

            // Android's getRules(): one value per rule, 0 when absent, -1 (true) or the anchor view id.
            public int[] GetRules()
            {
                // In this stub each call builds a new array, so writing into it changes no rule,
                // while Android's getRules returns the params' own array.
                int[] result = new int[22];
                foreach (KeyValuePair<LayoutRules, int> rule in rules)
                    result[(int)rule.Key] = rule.Value;
                return result;
            }
        }
    }

    public enum LayoutRules
    {
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21
    }

    // Android's ScrollView holds one child; the stand-in keeps where it was scrolled to (down = to the end).
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public bool ScrolledToEnd { get; private set; }

        public bool FullScroll(FocusSearchDirection direction)
        {
            ScrolledToEnd = direction == FocusSearchDirection.Down;
            ScrollTo(0, ScrolledToEnd ? int.MaxValue : 0);
            // This stub always returns true, while Android's fullScroll returns false when the
            // target edge is already in view.
            return true;
        }

        public override void ScrollTo(int x, int y)
        {
            ScrolledToEnd = y == int.MaxValue;
            base.ScrollTo(x, y);
        }

        public override void AddView(View child, int index)
        {
            if (ChildCount > 0)
                throw new Java.Lang.IllegalStateException("ScrollView can host only one direct child");
            base.AddView(child, index);
        }
    }
}
