/*
 * Contract with two parameterless hooks, Spawned and Despawned, for pooled components.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public interface IPoolableComponent
    {
        void Spawned();

        void Despawned();
    }
}
