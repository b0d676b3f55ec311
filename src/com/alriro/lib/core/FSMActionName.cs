/*
 * Names four state-machine actions: Enter, Exit, Finally and Update.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public enum FSMActionName
    {
        Enter,
        Exit,
        Finally,
        Update,
    }
}
