// Stands in for Xamarin.Android's Mono.Android (namespace Android.Widget): TextView, holding its text and looks.
// Setting Text raises TextChanged and AfterTextChanged, as setText does on Android.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public string Text
        {
            get { return text; }
            set
            {
                string old = text;
                text = value ?? string.Empty;
                OnTextSet();
                // No BeforeTextChanged is raised in this stub, while Android's setText calls
                // beforeTextChanged on its watchers before onTextChanged.
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new PlainText(text)));
            }
        }

        public string Hint { get; set; }

        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public IMovementMethod MovementMethod { get; set; }

        public Color? TextColor { get; private set; }

        public ComplexUnitType TextSizeUnit { get; private set; } = ComplexUnitType.Sp;

        /// <summary>
        /// This stub keeps the number as passed, in its own unit, while Android's getTextSize
        /// returns pixels.
        /// </summary>
        public float TextSize { get; private set; } = 14f;

        public TypefaceStyle TypefaceStyle { get; private set; }

        public bool IsSingleLine { get; private set; }

        public bool TextIsSelectable { get; private set; }

        // Lines of the text as laid out; the stand-in does not wrap, so only line breaks count.
        public int LineCount
        {
            get
            {
                if (IsSingleLine)
                    return 1;
                int lines = 1;
                foreach (char c in text)
                    if (c == '\n')
                        lines++;
                return lines;
            }
        }

        // The cursor; -1 where the text cannot be edited.
        public virtual int SelectionStart
        {
            get { return -1; }
        }

        public virtual int SelectionEnd
        {
            get { return -1; }
        }

        internal virtual void OnTextSet()
        {
        }

        // Device-facing: the user types text into the view (replacing what was there); the cursor ends after it.
        public virtual void TypeText(string newText)
        {
            Text = newText;
        }

        public void SetSingleLine(bool singleLine)
        {
            IsSingleLine = singleLine;
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetTextIsSelectable(bool selectable)
        {
            TextIsSelectable = selectable;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSizeUnit = unit;
            TextSize = size;
        }

        public void SetTypeface(Typeface typeface, TypefaceStyle style)
        {
            // The typeface argument is ignored in this stub and only the style is kept, while
            // Android applies the given typeface.
            TypefaceStyle = style;
        }

        public override string ToString()
        {
            return GetType().Name + "(" + text + ")";
        }
    }

    public class EditText : TextView
    {
        int selectionStart;
        int selectionEnd;

        public EditText(Context context) : base(context)
        {
        }

        public override int SelectionStart
        {
            get { return selectionStart; }
        }

        public override int SelectionEnd
        {
            get { return selectionEnd; }
        }

        // Android's setText on an EditText puts the cursor at the start.
        internal override void OnTextSet()
        {
            selectionStart = 0;
            selectionEnd = 0;
        }

        public override void TypeText(string newText)
        {
            Text = newText;
            SetSelection(Text.Length);
        }

        public void SetSelection(int index)
        {
            SetSelection(index, index);
        }

        public void SetSelection(int start, int stop)
        {
            if (start < 0 || start > Text.Length || stop < 0 || stop > Text.Length)
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Text.Length);
            selectionStart = start;
            selectionEnd = stop;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
