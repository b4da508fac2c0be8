using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of one prefab under one parent. Sleeping instances are inactive and are woken up
/// again before a new one is made.
/// </summary>
public class Pool<T> where T : Component
{
    private GameObject prefab;
    private Transform parent;

    private List<T> items = new List<T>();

    public Pool(GameObject prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    /// <summary>
    /// Returns the first sleeping instance, or a new one, activated.
    /// </summary>
    public T WakeUpNext()
    {
        T item = items.Find(i => !i.gameObject.activeSelf);

        if (item == null)
        {
            item = Object.Instantiate(prefab).GetComponent<T>();
            item.transform.SetParent(parent, false);
            items.Add(item);
        }

        item.gameObject.SetActive(true);

        return item;
    }

    public void PutAllToSleep()
    {
        foreach (T item in items)
        {
            item.gameObject.SetActive(false);
        }
    }
}
