using System;
using System.Security.Cryptography;

namespace Norvovex.Cms.Auth
{
    // salted PBKDF2: "$NVX$V1$iterations$base64(salt + hash)"
    public static class SecurePasswordHasher
    {
        private const int SaltSize = 16;
        private const int HashSize = 20;
        private const string Prefix = "$NVX$V1$";

        public static string Hash(string text, int iterations = 10000)
        {
            var salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            var bytes = new byte[SaltSize + HashSize];
            Array.Copy(salt, bytes, SaltSize);
            Array.Copy(Derive(text, salt, iterations), 0, bytes, SaltSize, HashSize);
            return Prefix + iterations + "$" + Convert.ToBase64String(bytes);
        }

        public static bool Verify(string text, string hashedText)
        {
            if (text == null || hashedText == null || !hashedText.StartsWith(Prefix))
                return false;
            var parts = hashedText.Substring(Prefix.Length).Split('$');
            try
            {
                var bytes = Convert.FromBase64String(parts[1]);
                var salt = new byte[SaltSize];
                Array.Copy(bytes, salt, SaltSize);
                var hash = Derive(text, salt, int.Parse(parts[0]));
                var diff = bytes.Length ^ (SaltSize + HashSize);
                for (var i = 0; i < HashSize && SaltSize + i < bytes.Length; i++)
                    diff |= bytes[SaltSize + i] ^ hash[i];
                return diff == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte[] Derive(string text, byte[] salt, int iterations)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(text, salt, iterations))
                return pbkdf2.GetBytes(HashSize);
        }
    }
}
