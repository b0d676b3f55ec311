using System;
using IxdeZo.Role;

namespace IxdeZo.Stage
{
    /// <summary>
    /// The effects shown on roles, one per RoleBehaviourFxEnum.
    /// </summary>
    public class FxObjectLib : GameObjectLib<FxObjectLib>
    {
        protected override string[] ObjectNames
        {
            get { return Enum.GetNames(typeof(RoleBehaviourFxEnum)); }
        }
    }
}
