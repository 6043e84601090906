// Stand-in for the ArabicSupport plugin: puts Arabic text in right-to-left display order for a left-to-right Text.
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            StringBuilder sb = new StringBuilder();
            int i = str.Length - 1;
            while (i >= 0)
            {
                // a letter keeps its tashkeel after it, and a run of digits or Latin letters keeps its own order
                int start = i;
                while (start > 0 && (IsTashkeel(str[start]) || IsLeftToRight(str[start]) && IsLeftToRight(str[start - 1])))
                {
                    start--;
                }
                for (int k = start; k <= i; k++)
                {
                    char c = str[k];
                    if (!showTashkeel && IsTashkeel(c))
                    {
                        continue;
                    }
                    if (useHinduNumbers && c >= '0' && c <= '9')
                    {
                        c = (char)(c - '0' + '\u0660');
                    }
                    sb.Append(c);
                }
                i = start - 1;
            }
            return sb.ToString();
        }

        static bool IsTashkeel(char c)
        {
            return c >= '\u064B' && c <= '\u0652';
        }

        static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || (c < '\u0590' && char.IsLetter(c));
        }
    }
}
