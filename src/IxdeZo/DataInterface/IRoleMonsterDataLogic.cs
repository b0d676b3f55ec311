using System.Collections.Generic;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// Gives the role data of the enemies of each game mode (DataLogicManager).
    /// </summary>
    public interface IRoleMonsterDataLogic
    {
        List<IRoleData> GetSomeMonsterIRoleData();
        List<IRoleData> GetCoinMonsterIRoleData();
        List<IRoleData> GetExpMonsterIRoleData();
        List<IRoleData> GetGuildBossIRoleData();
        List<IRoleData> GetBossIRoleData();
        List<IRoleData> GetDungeonBossIRoleData();
        List<IRoleData> GetPVPEnemyIRoleData();
        List<IRoleData> GetSecretMonsterIRoleData();
        List<IRoleData> GetSecretBossIRoleData();
    }
}
