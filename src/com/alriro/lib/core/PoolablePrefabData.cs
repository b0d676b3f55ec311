/*
 * Pairs a GameObject with an array of its IPoolableComponent entries.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public struct PoolablePrefabData
    {
        public GameObject GO;
        public IPoolableComponent[] PoolableComponents;
    }

}
