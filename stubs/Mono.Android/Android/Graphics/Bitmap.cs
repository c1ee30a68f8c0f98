// Stands in for Xamarin.Android's Mono.Android (namespace Android.Graphics): Bitmap and BitmapFactory, decoding and
// re-encoding images with SkiaSharp.
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly SKBitmap pixels;

        internal Bitmap(SKBitmap pixels)
        {
            this.pixels = pixels;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (SKImage image = SKImage.FromBitmap(pixels))
            using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
            {
                data.SaveTo(stream);
            }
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
        // Returns null, as Android does, when the bytes are no image it can decode.
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || offset < 0 || length <= 0 || offset + length > data.Length)
                return null;
            SKBitmap pixels = SKBitmap.Decode(new System.ReadOnlySpan<byte>(data, offset, length));
            return pixels == null ? null : new Bitmap(pixels);
        }
    }
}
