// Stand-in for ArabicSupport's ArabicFixer (Arabic letter shaping for Unity text): contextual forms, lam-alef ligatures, right-to-left order.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    /// <summary>
    /// Unity's text does no Arabic shaping, so Fix picks each letter's contextual presentation form
    /// (Unicode Arabic Presentation Forms-B) and reverses each line for left-to-right drawing.
    /// </summary>
    public static class ArabicFixer
    {
        #region Tables
        private const char Lam = '\u0644';
        private const char Tatweel = '\u0640';

        /// <summary>
        /// Per letter: the letter, then its isolated, final, initial and medial forms. Letters that
        /// never join to the next one repeat the isolated and final forms as initial and medial.
        /// </summary>
        private static readonly string[] Letters =
        {
            "\u0621\uFE80\uFE80\uFE80\uFE80", // hamza
            "\u0622\uFE81\uFE82\uFE81\uFE82", // alef with madda
            "\u0623\uFE83\uFE84\uFE83\uFE84", // alef with hamza above
            "\u0624\uFE85\uFE86\uFE85\uFE86", // waw with hamza
            "\u0625\uFE87\uFE88\uFE87\uFE88", // alef with hamza below
            "\u0626\uFE89\uFE8A\uFE8B\uFE8C", // yeh with hamza
            "\u0627\uFE8D\uFE8E\uFE8D\uFE8E", // alef
            "\u0628\uFE8F\uFE90\uFE91\uFE92", // beh
            "\u0629\uFE93\uFE94\uFE93\uFE94", // teh marbuta
            "\u062A\uFE95\uFE96\uFE97\uFE98", // teh
            "\u062B\uFE99\uFE9A\uFE9B\uFE9C", // theh
            "\u062C\uFE9D\uFE9E\uFE9F\uFEA0", // jeem
            "\u062D\uFEA1\uFEA2\uFEA3\uFEA4", // hah
            "\u062E\uFEA5\uFEA6\uFEA7\uFEA8", // khah
            "\u062F\uFEA9\uFEAA\uFEA9\uFEAA", // dal
            "\u0630\uFEAB\uFEAC\uFEAB\uFEAC", // thal
            "\u0631\uFEAD\uFEAE\uFEAD\uFEAE", // reh
            "\u0632\uFEAF\uFEB0\uFEAF\uFEB0", // zain
            "\u0633\uFEB1\uFEB2\uFEB3\uFEB4", // seen
            "\u0634\uFEB5\uFEB6\uFEB7\uFEB8", // sheen
            "\u0635\uFEB9\uFEBA\uFEBB\uFEBC", // sad
            "\u0636\uFEBD\uFEBE\uFEBF\uFEC0", // dad
            "\u0637\uFEC1\uFEC2\uFEC3\uFEC4", // tah
            "\u0638\uFEC5\uFEC6\uFEC7\uFEC8", // zah
            "\u0639\uFEC9\uFECA\uFECB\uFECC", // ain
            "\u063A\uFECD\uFECE\uFECF\uFED0", // ghain
            "\u0640\u0640\u0640\u0640\u0640", // tatweel
            "\u0641\uFED1\uFED2\uFED3\uFED4", // feh
            "\u0642\uFED5\uFED6\uFED7\uFED8", // qaf
            "\u0643\uFED9\uFEDA\uFEDB\uFEDC", // kaf
            "\u0644\uFEDD\uFEDE\uFEDF\uFEE0", // lam
            "\u0645\uFEE1\uFEE2\uFEE3\uFEE4", // meem
            "\u0646\uFEE5\uFEE6\uFEE7\uFEE8", // noon
            "\u0647\uFEE9\uFEEA\uFEEB\uFEEC", // heh
            "\u0648\uFEED\uFEEE\uFEED\uFEEE", // waw
            "\u0649\uFEEF\uFEF0\uFEEF\uFEF0", // alef maksura
            "\u064A\uFEF1\uFEF2\uFEF3\uFEF4", // yeh
        };

        /// <summary>
        /// Lam followed by an alef: the alef, then the ligature's isolated and final forms.
        /// </summary>
        private static readonly string[] LamAlefs =
        {
            "\u0622\uFEF5\uFEF6",
            "\u0623\uFEF7\uFEF8",
            "\u0625\uFEF9\uFEFA",
            "\u0627\uFEFB\uFEFC",
        };

        private static readonly Dictionary<char, string> forms = new Dictionary<char, string>();
        private static readonly Dictionary<char, string> lamAlefForms = new Dictionary<char, string>();

        static ArabicFixer()
        {
            foreach (string letter in Letters)
            {
                forms[letter[0]] = letter;
            }
            foreach (string lamAlef in LamAlefs)
            {
                lamAlefForms[lamAlef[0]] = lamAlef;
            }
        }
        #endregion

        /// <summary>
        /// Shapes and reverses every line that holds Arabic letters; diacritics are dropped, runs of
        /// Latin letters and digits keep their order. Other lines come back unchanged.
        /// </summary>
        public static string Fix(string str)
        {
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = FixLine(lines[i]);
            }
            return string.Join("\n", lines);
        }

        private static string FixLine(string line)
        {
            bool hasArabic = false;
            StringBuilder letters = new StringBuilder(line.Length);
            foreach (char c in line)
            {
                if (IsDiacritic(c))
                {
                    continue;
                }
                hasArabic |= forms.ContainsKey(c);
                letters.Append(c);
            }
            if (!hasArabic)
            {
                return line;
            }
            return Reverse(Shape(letters.ToString()));
        }

        #region Shaping
        private static string Shape(string text)
        {
            StringBuilder shaped = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                string letter;
                if (!forms.TryGetValue(c, out letter))
                {
                    shaped.Append(c);
                    continue;
                }
                bool joinsPrevious = i > 0 && JoinsNext(text[i - 1]);

                string lamAlef;
                if (c == Lam && i + 1 < text.Length && lamAlefForms.TryGetValue(text[i + 1], out lamAlef))
                {
                    shaped.Append(joinsPrevious ? lamAlef[2] : lamAlef[1]);
                    i++;
                    continue;
                }

                bool joinsNext = JoinsNext(c) && i + 1 < text.Length && forms.ContainsKey(text[i + 1]) && text[i + 1] != '\u0621';
                if (joinsPrevious)
                {
                    shaped.Append(joinsNext ? letter[4] : letter[2]);
                }
                else
                {
                    shaped.Append(joinsNext ? letter[3] : letter[1]);
                }
            }
            return shaped.ToString();
        }

        /// <summary>
        /// True for letters that connect to the letter after them.
        /// </summary>
        private static bool JoinsNext(char c)
        {
            string letter;
            return forms.TryGetValue(c, out letter) && (letter[3] != letter[1] || c == Tatweel);
        }

        private static bool IsDiacritic(char c)
        {
            return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
        }
        #endregion

        #region Order
        /// <summary>
        /// Reverses the line, but keeps each run of left-to-right text (from a Latin letter or digit
        /// to the last one before the next Arabic character) in reading order.
        /// </summary>
        private static string Reverse(string text)
        {
            char[] result = text.ToCharArray();
            System.Array.Reverse(result);
            int n = text.Length;
            int i = 0;
            while (i < n)
            {
                if (!IsLeftToRight(text[i]))
                {
                    i++;
                    continue;
                }
                int end = i;
                for (int j = i; j < n && !IsRightToLeft(text[j]); j++)
                {
                    if (IsLeftToRight(text[j]))
                    {
                        end = j;
                    }
                }
                // The run text[i..end] lands at result[n-1-end .. n-1-i], reversed; put it back.
                System.Array.Reverse(result, n - 1 - end, end - i + 1);
                i = end + 1;
            }
            return new string(result);
        }

        private static bool IsLeftToRight(char c)
        {
            return char.IsLetterOrDigit(c) && !IsRightToLeft(c);
        }

        /// <summary>
        /// Arabic script, except Arabic-Indic digits, which read left to right.
        /// </summary>
        private static bool IsRightToLeft(char c)
        {
            return !char.IsDigit(c) && ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'));
        }
        #endregion
    }
}
