using IxdeZo.Stage;

namespace IxdeZo.Role
{
    /// <summary>
    /// The models of the roles, one per kind, loaded before the stage.
    /// </summary>
    public class RoleLib : GameObjectLib<RoleLib>
    {
        protected override string[] ObjectNames
        {
            get { return new string[] { "Hero", "Monster", "Pet" }; }
        }
    }
}
