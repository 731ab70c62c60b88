// Replacement for the Boo/UnityScript runtime: UnityScript's global parse functions. Not the original code.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(string value) => (float)ParsePrefix(value, true);

        public static int parseInt(string value) => (int)ParsePrefix(value, false);

        // Like JavaScript: skips leading white space, reads the longest numeric prefix (invariant culture)
        // and ignores the rest; 0 when there are no digits.
        static double ParsePrefix(string s, bool fraction)
        {
            if (s == null) return 0;
            int i = 0;
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            int start = i, digits = 0;
            if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++;
            for (; i < s.Length && char.IsAsciiDigit(s[i]); i++) digits++;
            if (fraction)
            {
                if (i < s.Length && s[i] == '.')
                    for (i++; i < s.Length && char.IsAsciiDigit(s[i]); i++) digits++;
                if (digits > 0 && i < s.Length && (s[i] == 'e' || s[i] == 'E'))
                {
                    int j = i + 1;
                    if (j < s.Length && (s[j] == '+' || s[j] == '-')) j++;
                    if (j < s.Length && char.IsAsciiDigit(s[j]))
                        for (i = j; i < s.Length && char.IsAsciiDigit(s[i]); i++) { }
                }
            }
            return digits == 0 ? 0 : double.Parse(s.AsSpan(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
