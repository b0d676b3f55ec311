namespace com.alriro.lib.core
{
    /// <summary>
    /// The state a state machine is in, as IStateMachine.CurrentStateMap hands it out.
    /// </summary>
    public class StateMapping
    {
    }
}
