// Stands in for Xamarin.Android's Mono.Android (namespace Android.Graphics): the Color value type (ARGB).
using System;
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// Holds a colour as one packed ARGB int, with alpha in the top byte and then red, green and
    /// blue. ParseColor makes #RRGGBB opaque by OR-ing in 0xFF000000 and takes #AARRGGBB as it is.
    /// Equality and hashing compare that int.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        readonly int color;

        public Color(int argb)
        {
            color = argb;
        }

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            color = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public byte A { get { return (byte)(color >> 24); } }
        public byte R { get { return (byte)(color >> 16); } }
        public byte G { get { return (byte)(color >> 8); } }
        public byte B { get { return (byte)color; } }

        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color Gray { get { return new Color(unchecked((int)0xFF888888)); } }
        public static Color Green { get { return new Color(unchecked((int)0xFF00FF00)); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xFFD3D3D3)); } }
        public static Color Orange { get { return new Color(unchecked((int)0xFFFFA500)); } }
        public static Color Red { get { return new Color(unchecked((int)0xFFFF0000)); } }
        public static Color Transparent { get { return new Color(0); } }
        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }

        public int ToArgb()
        {
            return color;
        }

        // Android's Color.parseColor: #RRGGBB, #AARRGGBB or one of its colour names.
        public static Color ParseColor(string colorString)
        {
            if (colorString == null)
                throw new Java.Lang.IllegalArgumentException("Unknown color");
            if (colorString.StartsWith("#", StringComparison.Ordinal)
                && (colorString.Length == 7 || colorString.Length == 9)
                && long.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long value))
            {
                if (colorString.Length == 7)
                    value |= 0xFF000000;
                return new Color(unchecked((int)value));
            }
            // Android also accepts lime, maroon, navy, olive, purple, silver and teal, which throw
            // here.
            switch (colorString.ToLowerInvariant())
            {
                case "black": return Black;
                case "darkgray": case "darkgrey": return new Color(unchecked((int)0xFF444444));
                case "gray": case "grey": return Gray;
                case "lightgray": case "lightgrey": return new Color(unchecked((int)0xFFCCCCCC));
                case "white": return White;
                case "red": return Red;
                case "green": return Green;
                case "blue": return new Color(unchecked((int)0xFF0000FF));
                case "yellow": return new Color(unchecked((int)0xFFFFFF00));
                case "cyan": case "aqua": return new Color(unchecked((int)0xFF00FFFF));
                case "magenta": case "fuchsia": return new Color(unchecked((int)0xFFFF00FF));
                case "transparent": return Transparent;
                default: throw new Java.Lang.IllegalArgumentException("Unknown color");
            }
        }

        public static implicit operator int(Color c)
        {
            return c.color;
        }

        public bool Equals(Color other)
        {
            return other.color == color;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && other.color == color;
        }

        public override int GetHashCode()
        {
            return color;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.color == right.color;
        }

        public static bool operator !=(Color left, Color right)
        {
            return left.color != right.color;
        }

        public override string ToString()
        {
            return "#" + ((uint)color).ToString("X8", CultureInfo.InvariantCulture);
        }
    }
}
