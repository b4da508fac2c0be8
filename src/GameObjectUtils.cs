/*
 * Collects every descendant of a GameObject depth-first, each child followed by its own
 * descendants, without the parent itself. A parent with children B (holding C) and D yields B, C,
 * D, and the log line runs once per call.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectUtils
{
    public static List<GameObject> GetAllChildrenRecursively(GameObject parent)
    {
        Debug.Log("Hello from GetAllChildrenRecursively, you are doing something very expensive, did you mean to do that?");
        List<GameObject> returnList = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i += 1)
        {
            GameObject go = parent.transform.GetChild(i).gameObject;
            returnList.Add(go);
            returnList.AddRange(GetAllChildrenRecursively(go));
        }
        return returnList;
    }
}
