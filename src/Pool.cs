using ObvenorHelpers;
using UnityEngine;

/// <summary>
/// Instances of one prefab under one parent. Sleeping instances are inactive and are woken up
/// again before a new one is made.
/// </summary>
public class Pool<T> : FindInactiveGameObjectPool<T> where T : Component
{
    public Pool(GameObject prefab, Transform parent) : base(prefab, parent)
    {
    }

    /// <summary>
    /// Returns the first sleeping instance, or a new one, activated.
    /// </summary>
    public T WakeUpNext()
    {
        T item = InstantiateOrReuse();
        item.gameObject.SetActive(true);
        return item;
    }

    public void PutAllToSleep()
    {
        foreach (T item in Instances)
        {
            item.gameObject.SetActive(false);
        }
    }
}
