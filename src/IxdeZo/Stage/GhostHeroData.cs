using IxdeZo.DataInterface;

namespace IxdeZo.Stage
{
    /// <summary>
    /// What a ghost hero is made from: only the hero's name. It does not fight.
    /// </summary>
    public class GhostHeroData : IRoleBehaviorData
    {
        public string RoleName { get; private set; }

        public float ShootRange
        {
            get { return 0; }
        }

        public float AttackInterval
        {
            get { return 0; }
        }

        public GhostHeroData(string roleName)
        {
            RoleName = roleName;
        }
    }
}
