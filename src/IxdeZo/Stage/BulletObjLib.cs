using System;

namespace IxdeZo.Stage
{
    /// <summary>
    /// The bullets of the shooting roles, one per kind of damage.
    /// </summary>
    public class BulletObjLib : GameObjectLib<BulletObjLib>
    {
        protected override string[] ObjectNames
        {
            get { return Enum.GetNames(typeof(DamageType)); }
        }
    }
}
