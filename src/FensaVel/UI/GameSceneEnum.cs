namespace FensaVel.UI
{
    /// <summary>
    /// The scene a window lives in; all windows live in the main menu scene.
    /// </summary>
    public enum GameSceneEnum
    {
        MainMenu,
    }
}
