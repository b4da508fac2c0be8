using System.Collections.Generic;
using UnityEngine;

namespace ObvenorHelpers
{
    /// <summary>
    /// Instances of one prefab; an instance whose object has been switched off is free to be used
    /// again. The caller activates what it gets.
    /// </summary>
    public class FindInactiveGameObjectPool<T> where T : Component
    {
        private GameObject prefab;
        private Transform parent;

        private List<T> instances = new List<T>();

        public FindInactiveGameObjectPool(GameObject prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        public T InstantiateOrReuse()
        {
            T instance = instances.Find(i => !i.gameObject.activeSelf);

            if (instance == null)
            {
                instance = Object.Instantiate(prefab).GetComponent<T>();
                instance.transform.SetParent(parent, false);
                instances.Add(instance);
            }

            return instance;
        }

        /// <summary>
        /// Every instance made so far, in the order they were made.
        /// </summary>
        protected List<T> Instances
        {
            get { return instances; }
        }
    }
}
