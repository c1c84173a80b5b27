// Stand-in for Performans.NET (Strings.RandomText), which no package registry serves: only the members this
// project calls, written from its callers (FileController.Captcha).
using System;
using System.Security.Cryptography;
using System.Text;

namespace Performans.NET.Strings
{
    public static class RandomText
    {
        public enum TextType
        {
            /// <summary>Letters A-Z, a-z and digits 0-9.</summary>
            AlphaNumeric
        }

        private const string AlphaNumericChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        /// <summary>Random text whose length lies in [minLength, maxLength].</summary>
        public static string Generate(int minLength, int maxLength, TextType type)
        {
            if (minLength < 0) throw new ArgumentOutOfRangeException(nameof(minLength));
            if (maxLength < minLength) throw new ArgumentOutOfRangeException(nameof(maxLength));
            if (type != TextType.AlphaNumeric) throw new ArgumentOutOfRangeException(nameof(type));

            using (var rng = RandomNumberGenerator.Create())
            {
                var length = minLength + Next(rng, maxLength - minLength + 1);
                var sb = new StringBuilder(length);
                for (var i = 0; i < length; i++)
                    sb.Append(AlphaNumericChars[Next(rng, AlphaNumericChars.Length)]);
                return sb.ToString();
            }
        }

        // uniform integer in [0, count)
        private static int Next(RandomNumberGenerator rng, int count)
        {
            var bytes = new byte[4];
            var limit = uint.MaxValue - uint.MaxValue % (uint)count;
            uint value;
            do
            {
                rng.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            } while (value >= limit);
            return (int)(value % (uint)count);
        }
    }
}
