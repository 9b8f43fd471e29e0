/*
 * Wraps a GameObject so its active state reads and writes through one property.
 */
using UnityEngine;
using UnityEditor;

namespace PrefabEvolution
{
    public class GameObjectWrapper
    {
        public GameObject target;

        public GameObjectWrapper(GameObject target) {
            this.target = target;
        }

        public bool m_IsActive {
            get { return target.activeSelf; }
            set { target.SetActive(value); }
        }
    }
}
