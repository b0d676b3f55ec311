namespace FensaVel.Guider
{
    /// <summary>
    /// One row of the ModuleUnlockDataList table: the module (a ModuleEnum name) opens once the
    /// hero has passed stage UnlockStage.
    /// </summary>
    [System.Serializable]
    public class ModuleUnlockData
    {
        public string Module;

        public int UnlockStage;
    }
}
