// Stand-in for ArabicSupport (ArabicFixer, the Arabic text fixer for Unity text meshes): a small
// working replacement. Text meshes draw letters one by one from left to right, so Fix joins the
// Arabic letters into their presentation forms (isolated, final, initial, medial; the letters that
// join only to the letter before them have two forms) and puts the text in display order:
// reversed, with runs of Latin letters and digits kept reading left to right. No ligatures, no
// mirrored brackets. Text without Arabic letters is returned as it is.
using System;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        /// <summary>The letters U+0621..U+064A that have presentation forms, in code order.</summary>
        const string Letters = "ءآأؤإئابةتثجحخدذرزسشصضطظعغفقكلمنهوىي";

        /// <summary>Number of forms of each letter above: 1 none, 2 isolated/final, 4 all.</summary>
        const string Forms = "122224242444442222444444444444444224";

        const char Tatweel = '\u0640';

        public static string Fix(string str)
        {
            if (string.IsNullOrEmpty(str) || !HasArabic(str))
            {
                return str;
            }

            var shaped = new char[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                shaped[i] = Shape(str, i);
            }

            Array.Reverse(shaped);
            var result = new StringBuilder(shaped.Length);
            int start = 0;
            while (start < shaped.Length)
            {
                if (!IsLeftToRight(shaped[start]))
                {
                    result.Append(shaped[start++]);
                    continue;
                }

                // A left-to-right run goes up to its last Latin letter or digit before the next
                // Arabic letter, spaces between its words included.
                int end = start;
                for (int j = start; j < shaped.Length && !IsArabicLetter(shaped[j]); j++)
                {
                    if (IsLeftToRight(shaped[j]))
                    {
                        end = j;
                    }
                }

                for (int j = end; j >= start; j--)
                {
                    result.Append(shaped[j]);
                }
                start = end + 1;
            }

            return result.ToString();
        }

        static bool HasArabic(string str)
        {
            foreach (char c in str)
            {
                if (Letters.IndexOf(c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        static char Shape(string str, int i)
        {
            int index = Letters.IndexOf(str[i]);
            if (index < 0)
            {
                return str[i];
            }

            int forms = Forms[index] - '0';
            int first = 0xFE80;
            for (int k = 0; k < index; k++)
            {
                first += Forms[k] - '0';
            }

            bool joinsBefore = JoinsToNext(Neighbour(str, i, -1));
            bool joinsAfter = forms == 4 && Joins(Neighbour(str, i, 1));
            if (forms == 1)
            {
                return (char)first;
            }
            if (joinsBefore && joinsAfter)
            {
                return (char)(first + 3);
            }
            if (joinsAfter)
            {
                return (char)(first + 2);
            }
            return (char)(joinsBefore ? first + 1 : first);
        }

        /// <summary>The letter before (-1) or after (1), skipping the vowel marks U+064B..U+0652.</summary>
        static char Neighbour(string str, int i, int step)
        {
            for (i += step; i >= 0 && i < str.Length; i += step)
            {
                if (str[i] < '\u064B' || str[i] > '\u0652')
                {
                    return str[i];
                }
            }
            return ' ';
        }

        static bool Joins(char c)
        {
            int index = Letters.IndexOf(c);
            return c == Tatweel || (index >= 0 && Forms[index] != '1');
        }

        static bool JoinsToNext(char c)
        {
            int index = Letters.IndexOf(c);
            return c == Tatweel || (index >= 0 && Forms[index] == '4');
        }

        static bool IsArabicLetter(char c)
        {
            return Letters.IndexOf(c) >= 0 || (c >= '\uFE80' && c <= '\uFEFC') || c == Tatweel;
        }

        static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || (char.IsLetter(c) && c < '\u0590');
        }
    }
}
