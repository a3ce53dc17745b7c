// Stand-in for Mono.Android's Android.Graphics: colours, and bitmaps that keep their encoded
// PNG/JPEG bytes with the size read from the image header.
using System;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        Color(int argb) { this.argb = argb; }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));

        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var value = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Degrees;

        public bool PostRotate(float degrees)
        {
            Degrees += degrees;
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly byte[] Bytes;

        internal Bitmap(byte[] bytes, int width, int height)
        {
            Bytes = bytes;
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public class CompressFormat
        {
            public static readonly CompressFormat Jpeg = new CompressFormat();
        }

        /// <summary>
        /// Writes the image's encoded bytes as they were decoded; pixels are never re-encoded.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public void Recycle() { }

        /// <summary>
        /// Turning by a quarter swaps width and height; the encoded bytes are kept.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var quarter = ((int)(m?.Degrees ?? 0) / 90) % 2 != 0;
            return new Bitmap(source.Bytes, quarter ? height : width, quarter ? width : height);
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName) => File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length) : null;

        /// <summary>
        /// Reads a PNG's IHDR or a JPEG's start-of-frame for the size; null for any other data.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            int Int16At(int i) => bytes[i] << 8 | bytes[i + 1];
            if (length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                return new Bitmap(bytes, Int16At(16) << 16 | Int16At(18), Int16At(20) << 16 | Int16At(22));
            if (length >= 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                for (var i = 2; i + 9 < length && bytes[i] == 0xFF; i += 2 + Int16At(i + 2))
                {
                    if (bytes[i + 1] >= 0xC0 && bytes[i + 1] <= 0xC3)
                        return new Bitmap(bytes, Int16At(i + 7), Int16At(i + 5));
                }
            }
            return null;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// The resource name of a drawable from Resources/drawable, shown on the device's screen.
        /// </summary>
        internal string Name;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { }
    }
}
