/*
 * Writes the contents of an array, a list or a dictionary to the Unity console as one log line,
 * with an optional name in front; the three methods differ only in how they walk their collection
 * and format each entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small debug script that was being used to debug lists and dictionaries.
/// </summary>
public class DebugCollection
{
  public static void Array<T>(T[] arrayToDebug, string arrayName = "")
  {
    string fullText = string.Empty;
    if (arrayName != string.Empty)
    {
      fullText = arrayName + ": ";
    }

    foreach (T element in arrayToDebug)
    {
      // Each element is followed by ", ", so a three-item list named "ids" logs as "ids: 1, 2, 3,
      // " with the separator kept after the last item; an empty collection logs just the prefix.
      fullText += element.ToString() + ", ";
    }
    UnityEngine.Debug.Log(fullText);
  }

  public static void List<T>(List<T> listToDebug, string listName = "")
  {
    string fullText = string.Empty;
    if (listName != string.Empty)
    {
      fullText = listName + ": ";
    }

    foreach (T element in listToDebug)
    {
      fullText += element.ToString() + ", ";
    }
    UnityEngine.Debug.Log(fullText);
  }

  public static void Dictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionaryToDebug, string dictionaryName = "")
  {
    string fullText = string.Empty;
    if (dictionaryName != string.Empty)
    {
      fullText = dictionaryName + ": ";
    }

    foreach (KeyValuePair<TKey, TValue> element in dictionaryToDebug)
    {
      fullText += element.Key.ToString() + "=>" + element.Value.ToString() + ", ";
    }
    UnityEngine.Debug.Log(fullText);
  }
}
