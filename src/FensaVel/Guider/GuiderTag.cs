namespace FensaVel.Guider
{
    /// <summary>
    /// The guides a hero goes through once.
    /// </summary>
    public enum GuiderTag
    {
        Welcome,
    }
}
