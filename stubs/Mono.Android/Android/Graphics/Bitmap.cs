// Stands in for Xamarin.Android's Mono.Android (namespace Android.Graphics): Bitmap and BitmapFactory. There is no
// image codec here: a bitmap keeps the encoded bytes it was decoded from, and Compress writes those bytes back.
using System.IO;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly byte[] encoded;

        internal Bitmap(byte[] encoded)
        {
            this.encoded = encoded;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(encoded, 0, encoded.Length);
            return true;
        }

        public sealed class CompressFormat : Java.Lang.Enum
        {
            static readonly CompressFormat jpeg = new CompressFormat("JPEG", 0);

            CompressFormat(string name, int ordinal) : base(name, ordinal)
            {
            }

            public static CompressFormat Jpeg
            {
                get { return jpeg; }
            }
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        // Returns null, as Android does, when the bytes are not a JPEG, PNG, GIF or BMP image.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length < 4 || offset < 0 || offset + length > data.Length)
                return null;
            bool jpeg = data[offset] == 0xFF && data[offset + 1] == 0xD8;
            bool png = data[offset] == 0x89 && data[offset + 1] == (byte)'P' && data[offset + 2] == (byte)'N' && data[offset + 3] == (byte)'G';
            bool gif = data[offset] == (byte)'G' && data[offset + 1] == (byte)'I' && data[offset + 2] == (byte)'F';
            bool bmp = data[offset] == (byte)'B' && data[offset + 1] == (byte)'M';
            if (!jpeg && !png && !gif && !bmp)
                return null;
            byte[] copy = new byte[length];
            System.Array.Copy(data, offset, copy, 0, length);
            return new Bitmap(copy);
        }
    }
}
