/*
 * Helpers that turn a name and a value into a "name: value, " fragment for ToString methods to
 * concatenate. Values use default string conversion, so float and DateTime output follows the
 * current culture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Utilities
{
    public static string Stringify(string name, string value)
    {
        return name + ": " + value + ", ";
    }

    public static string Stringify(string name, int value)
    {
        return name + ": " + value + ", ";
    }

    public static string Stringify(string name, float value)
    {
        return name + ": " + value + ", ";
    }

    public static string Stringify(string name, bool value)
    {
        return name + ": " + value + ", ";
    }

    public static string Stringify(string name, DateTime value)
    {
        return name + ": " + value + ", ";
    }

    /// <summary>
    /// Example: ("IDs", [3, 8]) gives "IDs: [3, 8, ], ", and an empty list gives "IDs: [], ". A
    /// null list throws in the foreach.
    /// </summary>
    public static string StringifyList<T>(string name, List<T> list)
    {
        string returnString = name + ": [";
        foreach (T item in list)
        {
            returnString += item + ", ";
        }
        returnString += "], ";
        return returnString;
    }
}
