namespace IxdeZo.Role
{
    /// <summary>
    /// A buff on BelongedRole from SourceRole. A timed buff ends when LifeTimer reaches LifeTime.
    /// </summary>
    public class RoleBuffData
    {
        public RoleCpt BelongedRole;
        public RoleCpt SourceRole;
        public RoleBuffEffect BuffEffect;
        public float BuffValue;
        public float SecondaryBuffValue;
        public bool HasLifeTime;
        public float LifeTime;
        public float LifeTimer;
        public RoleBehaviourFxEnum BuffFx;

        /// <summary>
        /// Seconds until the next tick of a damage-over-time buff.
        /// </summary>
        public float TickTimer;
    }
}
