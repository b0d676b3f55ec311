/*
 * Handler signature that takes a BaseMessage and returns a bool.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public delegate bool MessageHandlerDelegate(BaseMessage message);
}
