/*
 * Contract for objects that can be disposed and can report whether they have been.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public interface IDisposableObj
    {
        bool IsDisposed { get; }

        void Dispose();
    }
}
