namespace IxdeZo.Stage
{
    /// <summary>
    /// The HUD shown over the roles (life bars, names, floating numbers), loaded before the stage.
    /// </summary>
    public class UIResourcesPreload : GameObjectLib<UIResourcesPreload>
    {
        protected override string[] ObjectNames
        {
            get { return new string[] { "LifeBar", "OwnerName", "HUDText" }; }
        }
    }
}
