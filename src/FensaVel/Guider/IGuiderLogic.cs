namespace FensaVel.Guider
{
    /// <summary>
    /// A window the guider can point into.
    /// </summary>
    public interface IGuiderLogic
    {
        /// <summary>
        /// True once the window is ready for a guide step (its open tweens have finished).
        /// </summary>
        bool IsReadyForGuider { get; }
    }
}
