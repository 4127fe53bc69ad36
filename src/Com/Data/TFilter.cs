/*
 * Holds the list of blocked words, set once data loads, and checks or rewrites text against it. A
 * separate character check limits text to digits, ASCII letters and the listed CJK and full-width
 * ranges. Names produced by TRandomName skip IsLegalText and IsContainFilterWord.
 */
namespace Com.Data
{
    public class TFilter
    {
        private static string[] wordFilters;
        private static char[] chFilters = {
			'`', '~', '!', '@', '#', '$', '%', '^', '&', '*', '-', '+', '.', ',', '/', '?'
		};

        /// <summary>
        /// Trims each entry, so "word\r" from a file with CRLF line ends becomes "word". Entries
        /// left empty, as from ",,", stay in the array and are skipped by the empty check in each
        /// search below.
        /// </summary>
        public static void SetWorldFilters(string[] words)
        {
            wordFilters = new string[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                wordFilters[i] = words[i].Trim();
            }
        }
   
        /// <summary>
        /// 检查这个字符是不是合法字符
        /// </summary>
        private static bool isLegalChar(char c)
        { 
            if ((c >= '0' && c <= '9') 
                || (c >= 'A' && c <= 'Z') 
                || (c >= 'a' && c <= 'z') 
                || (c >= 0x4e00 && c <= 0x9fbb) 
                || (c >= 0xff00 && c <= 0xffef) 
                || (c >= 0x3000 && c <= 0x303f)
                ) //汉字(CJK 统一汉字),全角形式,字母符号,CJK符号和标点
                return true;
            else
                return false; //非法
        }

        /// <summary>
        /// 检查是否存在非法字符
        /// </summary>
        public static bool IsLegalText(string text)
        {
            // Returns true as soon as one character falls outside isLegalChar's ranges and false
            // when all pass, so "ab c" gives true because of the space. Random-library names give
            // false.
            if (TRandomName.IsRandomLibName(text))
                return false;

            char[] text_charArray = text.ToCharArray();

            for (int i = 0; i < text_charArray.Length; i++)
            {
                if (!isLegalChar(text_charArray[i]))
                    return true;
            }
            return false;

        }

        /// <summary>
        /// 检查是否存在非法字符？(关键词？)
        /// </summary>
        /// <returns><c>true</c>, if filter text was ised, <c>false</c> otherwise.</returns>
        /// <param name="text">Text.</param>
        public static bool IsContainFilterWord(string text)
        {
            if (TRandomName.IsRandomLibName(text))
                return false;

            // Empty entries are skipped because Contains("") is true for every string.
            for (int i = 0; i < wordFilters.Length; i++)
            {
                if (text.Contains(wordFilters[i]) && wordFilters[i] != System.String.Empty)
                    return true;
            }
            return false;
        }

        public static string GetFilterWord(string text)
        {
            // Reports only the first matching word in list order, or null when none matches.
            for (int i = 0; i < wordFilters.Length; i++)
            {
                if (text.Contains(wordFilters[i]) && wordFilters[i] != System.String.Empty)
                    return text + ",contain filter word:" +wordFilters[i];
            }
            return null;
        }

        /// <summary>
        /// 过滤一段(昵称？)文本，如果含有屏蔽字，将屏蔽.
        /// </summary>
        public static string TextFilter(string text)
        {
            // Words are replaced in list order, so later words are checked against text that
            // already holds earlier replacements. Each match becomes the same fixed string.
            for (int i = 0; i < wordFilters.Length; i++)
            {
                if (text.Contains(wordFilters[i]) && wordFilters[i] != System.String.Empty)
                    text = text.Replace(wordFilters[i], "河蟹");
            }

            return text;
        }
    }
}
