// Stands in for Xamarin.Android's Mono.Android (namespace Android.Views): android.view.ViewGroup with its
// children, following Android's rule that a view has at most one parent.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            AddViewInLayout(child, index);
        }

        // Adds without going through the overridable AddView (adapter views lay out their items with it).
        internal void AddViewInLayout(View child, int index = -1)
        {
            if (child == null)
                throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            if (child.LayoutParameters == null)
                child.LayoutParameters = GenerateDefaultLayoutParams();
            // An index past the last child appends the child in this stub, unlike Android, which
            // throws IndexOutOfBoundsException when the index is greater than the child count.
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
            child.Parent = this;
        }

        public virtual void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child, -1);
        }

        public virtual void RemoveView(View view)
        {
            if (view != null && children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveViewAt(int index)
        {
            View view = children[index];
            children.RemoveAt(index);
            view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            RemoveAllViewsInLayout();
        }

        internal void RemoveAllViewsInLayout()
        {
            foreach (View child in children)
                child.Parent = null;
            children.Clear();
        }

        // The layout parameters a child gets when added without any (Android's generateDefaultLayoutParams).
        internal virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        // The layout parameters of a child inflated from XML into this group (Android's generateLayoutParams(attrs)).
        internal virtual LayoutParams GenerateLayoutParams(int width, int height)
        {
            return new LayoutParams(width, height);
        }

        protected internal override View FindViewTraversal(int id)
        {
            // Nothing screens out NoId (-1), so a search for -1 returns the first view in the
            // subtree whose Id was never set, while Android's findViewById returns null for NO_ID.
            if (id == Id)
                return this;
            foreach (View child in children.ToArray())
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
