using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// A pool of inactive copies of a prefab under a parent; an active copy is in use.
    /// </summary>
    public class GOStack<T> where T : Component
    {
        List<T> m_Items = new List<T>();

        public GOStack(GameObject prefab, int count, GameObject parent)
        {
            for (int i = 0; i < count; i++)
            {
                var go = Object.Instantiate(prefab);
                go.transform.SetParent(parent.transform);
                go.SetActive(false);
                m_Items.Add(go.GetComponent<T>());
            }
        }

        /// <summary>
        /// Null when every copy is in use.
        /// </summary>
        public T Get()
        {
            foreach (var item in m_Items)
            {
                if (!item.gameObject.activeSelf)
                    return item;
            }
            return null;
        }
    }
}
