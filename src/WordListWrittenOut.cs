/*
 * Joins a list of words into one phrase ending in "!". The last two words are linked by the
 * localized "And" text, the others by commas, and English indefinite articles are added
 * optionally.
 */
using System;
using System.Collections.Generic;

public class WordListWrittenOut
{
    public WordListWrittenOut() { }

    /// <summary>
    /// Example with articles in English: ["desk", "apple", "lamp"] gives "a desk, an apple " + And
    /// text + " a lamp!". A single item gets only "!", and an empty list returns an empty string.
    /// </summary>
    public static string Convert(List<string> strings, bool shouldHaveABeforeEach)
    {
        string returnString = string.Empty;

        for (int i = 0; i < strings.Count; i++)
        {
            // Articles are added only when the saved language is exactly "English"; in any other
            // language the words are joined bare.
            if (shouldHaveABeforeEach && UserDataController.Instance.Data.Language == "English")
            {
                if (FirstCharIsVowel(strings[i]))
                {
                    returnString = returnString + "an " + strings[i];
                }
                else
                {
                    returnString = returnString + "a " + strings[i];
                }
            }
            else
            {
                returnString += strings[i];
            }

            if (i == strings.Count - 1)
            {
                returnString += "!";
            }
            else if (i == strings.Count - 2)
            {
                returnString = returnString + " " + UITextContainer.Instance.GetUIText("And") + " ";
            }
            else
            {
                returnString += ", ";
            }
        }
        return returnString;
    }

    /// <summary>
    /// Only a, e, i, o and u count as vowels, so a word starting with y gets "a". An empty word
    /// makes Substring throw.
    /// </summary>
    public static bool FirstCharIsVowel(string word)
    {
        return "aeiou".IndexOf(word.Substring(0, 1).ToLower(), System.StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
