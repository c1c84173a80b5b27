/*
 * Generates random passwords from a cryptographic random source. GeneratePassword draws characters
 * in a loop, clears each required character kind once it appears, and keeps one slot free for
 * every kind not yet drawn. After the loop it appends one character of each kind still missing.
 * NextRandom supplies evenly spread integers for every draw.
 */
using System;
using System.Security.Cryptography;

namespace Norvovex.Cms.Abstraction
{
    public static class Functions
    {
        private static readonly RandomNumberGenerator SecureRandom = RandomNumberGenerator.Create();

        public static string GeneratePassword(int passwordLength = 16, bool requireLowercase = true, bool requireUppercase = true, bool requireDigit = true, bool requireNonLetterOrDigit = false)
        {
            String password = String.Empty;

            // room is left for each required kind of character that the loop has not drawn yet
            while (password.Length + (requireDigit ? 1 : 0) + (requireLowercase ? 1 : 0) + (requireUppercase ? 1 : 0) + (requireNonLetterOrDigit ? 1 : 0) < passwordLength)
            {
                // Yields codes 48 through 121, because the upper bound is exclusive.
                int i = NextRandom(48, 122);

                // Skips '_' and '`'. Codes 58-64 and 91-94 stay in, so the loop itself can satisfy
                // the non-letter-or-digit rule.
                if (i == 95 || i == 96)
                    continue;

                char randomChar = Convert.ToChar(i);

                if (requireDigit)
                    if (Char.IsDigit(randomChar)) requireDigit = false;
                if (requireLowercase)
                    if (Char.IsLower(randomChar)) requireLowercase = false;
                if (requireUppercase)
                    if (Char.IsUpper(randomChar)) requireUppercase = false;
                if (requireNonLetterOrDigit)
                    if (!Char.IsLetterOrDigit(randomChar)) requireNonLetterOrDigit = false;

                password += randomChar;
            }
            // With the defaults and no uppercase drawn, the loop stops at 15 characters and one
            // uppercase letter is added here. If passwordLength is below the number of required
            // kinds, the loop never runs and only these appended characters remain.
            if (requireDigit)
                password += Convert.ToChar(NextRandom(48, 58)).ToString();
            if (requireLowercase)
                password += Convert.ToChar(NextRandom(97, 123)).ToString();
            if (requireUppercase)
                password += Convert.ToChar(NextRandom(65, 91)).ToString();
            if (requireNonLetterOrDigit)
                password += Convert.ToChar(NextRandom(33, 48)).ToString();

            return password;
        }

        /// <summary>
        /// Returns a value in [minValue, maxValue). Draws at or above limit are rejected so that
        /// every residue is equally likely. maxValue equal to minValue makes range zero and the
        /// modulo throw.
        /// </summary>
        private static int NextRandom(int minValue, int maxValue)
        {
            uint range = (uint)(maxValue - minValue);
            uint limit = uint.MaxValue - uint.MaxValue % range;
            byte[] buffer = new byte[4];
            uint value;
            do
            {
                SecureRandom.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(minValue + value % range);
        }
    }
}
