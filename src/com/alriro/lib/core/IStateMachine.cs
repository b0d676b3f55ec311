/*
 * Exposes a state machine's MonoBehaviour component and its current state mapping.
 */
using UnityEngine;

namespace com.alriro.lib.core
{
    public interface IStateMachine
    {
        MonoBehaviour Component { get; }

        StateMapping CurrentStateMap { get; }

    }

}
