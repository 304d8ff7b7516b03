/*
 * Static helpers shared by the game: media paths beside the executable, random ranges and point
 * arithmetic. Others parse saved strings into points and enums, convert between locked texture
 * bytes and Color arrays, fade colours and encode strings.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace DragonTrap
{
    static class Utility
    {
        private static Random rand = new Random();

        public static string FindMediaFile(string filename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string projectPath = Path.GetFileNameWithoutExtension(assembly.Location);
            string path = Path.GetDirectoryName(assembly.Location);
            // The file's existence is not checked; the result is the executable's directory plus
            // filename.
            path += @"\" + filename;
            return path;
        }

        public static int RandomInt(int lowerBound, int upperBound)
        {
            // Both bounds are inclusive. A negative lower bound shifts the range: (-3, 5) becomes
            // Next(0, 9), which gives 0 to 8, and subtracting 3 gives -3 to 5.
            int bias = 0;
            int val = 0;
            if (lowerBound < 0) {
                bias = lowerBound;
                lowerBound = 0;
                upperBound -= bias;
            }
            // Next excludes its upper argument, hence the +1.
            val = rand.Next(lowerBound, upperBound + 1);
            val = val + bias;
            return val;

        }

        public static PointF PointAdd(PointF p1, PointF p2)
        {
            return new PointF(p1.X + p2.X, p1.Y + p2.Y);
        }
        public static PointF PointSubtract(PointF p1, PointF p2)
        {
            return new PointF(p1.X - p2.X, p1.Y - p2.Y);
        }

        public static Point ParsePointString(string pointStr)
        {
            // Only an exact empty string gives (0,0); "(3,4)" splits into "3" and "4".
            if (pointStr.Equals("")) return new Point(0,0);
            string[] vals;
            string[] tokens = new string[] { "(", ")", "," };
            vals = pointStr.Split(tokens, StringSplitOptions.RemoveEmptyEntries);
            return new Point(int.Parse(vals[0]), int.Parse(vals[1]));
        }

        /// <summary>
        /// Unlike the parsers below, any unrecognised text falls back to Normal instead of
        /// throwing.
        /// </summary>
        public static DoorType ParseDoorTypeString(string s)
        {
            try
            {
                return (DoorType)Enum.Parse(typeof(DoorType), s);
            }
            catch
            {
                return DoorType.Normal;
            }
        }
        public static ObjectType ParseObjectTypeString(string s)
        {
            // Enum.Parse is case-sensitive and throws on names it does not know.
            return (ObjectType)Enum.Parse(typeof(ObjectType),s);
        }
        public static Songs ParseSongString(string s)
        {
            return (Songs)Enum.Parse(typeof(Songs), s);
        }
        public static Direction ParseDirectionString(string s)
        {
            return (Direction)Enum.Parse(typeof(Direction), s);
        }

        public static ColorSwaps ParseColorSwapString(string s)
        {
            return (ColorSwaps)Enum.Parse(typeof(ColorSwaps), s);
        }

        
        public static Color[] ByteArrayToColors(byte[] byteArray)
        {
            // Reads each 4-byte group as B, G, R, A, the in-memory order of A8R8G8B8 pixels; the
            // array length is expected to be a multiple of 4.
            Color[] colors = new Color[byteArray.Length / 4];
            int c = 0;
            for (int i = 0; i < byteArray.Length; i += 4)
            {
                colors[c] = Color.FromArgb(byteArray[i + 3], byteArray[i + 2], byteArray[i + 1], byteArray[i]);
                c++;
            }
            return colors;
        }
        
        public static void ColorToByteArray(Color[] colors, ref byte[] bytes)
        {
            // Inverse of ByteArrayToColors; bytes must already hold at least 4 * colors.Length
            // entries, and the loop's own c++ steps past each alpha byte.
            int c = 0;
            for (int i = 0; i < colors.Length; i++, c++)
            {
                bytes[c] = colors[i].B; c++;
                bytes[c] = colors[i].G; c++;
                bytes[c] = colors[i].R; c++;
                bytes[c] = colors[i].A;
            }
        }

        /// <summary>
        /// Returns a Color value based on the start and target colors and
        /// the given percentage.
        /// </summary>
        public static Color FadeColor(Color startColor, Color targetColor, float percentage)
        {
            int sR = startColor.R;
            int sG = startColor.G;
            int sB = startColor.B;
            int tR = targetColor.R;
            int tG = targetColor.G;
            int tB = targetColor.B;

            // Linear blend with alpha forced to 255: percentage 0 gives startColor and 1 gives
            // targetColor, while 0.25 from (200,100,0) toward black gives (150,75,0).
            return Color.FromArgb(255, (int)(sR + (tR-sR) * percentage), (int)(sG + (tG-sG) * percentage), (int)(sB + (tB-sB) * percentage));
        }

        public static byte[] StringToByte(string str)
        {
            // UTF-16 little-endian without a byte order mark, so "AB" becomes 4 bytes.
            System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
            return encoding.GetBytes(str);
        }
    }
}
