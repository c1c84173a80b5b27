// Stand-in for Performans.NET (Strings.RandomText), which no package registry serves: only the members this
// project calls, written from its callers (FileController.Captcha).
using System;
using System.Linq;

namespace Performans.NET.Strings
{
    public static class RandomText
    {
        public enum TextType
        {
            AlphaNumeric
        }

        private const string AlphaNumericChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        // random letters and digits, minLength to maxLength of them
        public static string Generate(int minLength, int maxLength, TextType type)
        {
            var random = new Random();
            return new string(Enumerable.Range(0, random.Next(minLength, maxLength + 1)).Select(i => AlphaNumericChars[random.Next(AlphaNumericChars.Length)]).ToArray());
        }
    }
}
