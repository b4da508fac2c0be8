/*
 * Adapts display strings to the player's language setting. For Arabic, both Fix overloads strip
 * <b> and <i> tags and run ArabicFixer. For Russian, the two-argument overload ignores the given
 * text and builds stock wording from the amount. Any other language, or a missing
 * UserDataController or Data, returns the text unchanged. HFromTheWordHoursAddedToAmountOfHours
 * adds a per-language hours suffix.
 */
using UnityEngine;
using ArabicSupport;
using System;

public static class LittleTradersLocalizationFixer
{
    public static string Fix(string toFix)
    {
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null)
        {
            if (UserDataController.Instance.Data.Language == "Arabic")
            {
                // Only these four exact tags are removed; other rich-text tags stay in the string
                // passed to ArabicFixer.
                string replaceStripped = toFix.Replace("<b>", string.Empty);
                replaceStripped = replaceStripped.Replace("</b>", string.Empty);
                replaceStripped = replaceStripped.Replace("<i>", string.Empty);
                replaceStripped = replaceStripped.Replace("</i>", string.Empty);
                replaceStripped = ArabicFixer.Fix(replaceStripped);
                return replaceStripped;
            }
        }
        return toFix;
    }
    public static string Fix(string toFix, int currentStockAmount)
    {
        if (UserDataController.Instance != null && UserDataController.Instance.Data != null)
        {
            if (UserDataController.Instance.Data.Language == "Arabic")
            {
                string replaceStripped = toFix.Replace("<b>", string.Empty);
                replaceStripped = replaceStripped.Replace("</b>", string.Empty);
                replaceStripped = replaceStripped.Replace("<i>", string.Empty);
                replaceStripped = replaceStripped.Replace("</i>", string.Empty);
                replaceStripped = ArabicFixer.Fix(replaceStripped);
                return replaceStripped;
            }
            else if (UserDataController.Instance.Data.Language == "Russian")
            {
                // The returned text depends only on currentStockAmount, and toFix is discarded.
                return RussianStockUITextProducer.StockText(currentStockAmount);
            }
        }
        return toFix;
    }

    /// <summary>
    /// Unlike Fix, this reads UserDataController.Instance.Data without a null check, so both must
    /// be set. For 5 it returns "5h" by default, "5S" for German, and "س5" for Arabic, where the
    /// letter comes first.
    /// </summary>
    public static string HFromTheWordHoursAddedToAmountOfHours(int amountOfHours)
    {
        if (UserDataController.Instance.Data.Language == "German")
        {
            return amountOfHours + "S";
        }
        else if (UserDataController.Instance.Data.Language == "Russian")
        {
            return amountOfHours + "ч";
        }
        else if (UserDataController.Instance.Data.Language == "Arabic")
        {
            return "س" + amountOfHours;
        }
        else if (UserDataController.Instance.Data.Language == "Chinese")
        {
            return amountOfHours + "小";
        }
        else
        {
            return amountOfHours + "h";
        }
    }
}
