using System;
using System.Linq;
using System.Security.Cryptography;

namespace Norvovex.Cms.Auth
{
    // salted PBKDF2: "$NVX$V1$iterations$base64(salt + hash)"
    public static class SecurePasswordHasher
    {
        private const int SaltSize = 16;
        /// <summary>
        /// 20 bytes is the SHA-1 output size, the PRF this Rfc2898DeriveBytes constructor uses.
        /// </summary>
        private const int HashSize = 20;
        private const int Iterations = 10000;
        private const string Prefix = "$NVX$V1$";

        public static string Hash(string text)
        {
            var salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            return Prefix + Iterations + "$" + Convert.ToBase64String(salt.Concat(Derive(text, salt, Iterations)).ToArray());
        }

        public static bool Verify(string text, string hashedText)
        {
            if (hashedText == null || !hashedText.StartsWith(Prefix))
                return false;
            // The iteration count is read from the stored string, so older hashes still verify
            // after Iterations changes.
            var parts = hashedText.Substring(Prefix.Length).Split('$');
            // 16 salt bytes followed by the 20 hash bytes: 36 bytes, or 48 base64 characters.
            var bytes = Convert.FromBase64String(parts[1]);
            return Derive(text, bytes.Take(SaltSize).ToArray(), int.Parse(parts[0])).SequenceEqual(bytes.Skip(SaltSize));
        }

        private static byte[] Derive(string text, byte[] salt, int iterations)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(text, salt, iterations))
                return pbkdf2.GetBytes(HashSize);
        }
    }
}
