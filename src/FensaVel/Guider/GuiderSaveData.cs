namespace FensaVel.Guider
{
    /// <summary>
    /// One guide and whether the hero has finished it; saved locally and to the server as a list.
    /// </summary>
    public class GuiderSaveData
    {
        public GuiderTag Tag;

        public bool IsFinished;
    }
}
