using System.Collections.Generic;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// Gives the role data of the player's hero and its friend (DataLogicManager).
    /// </summary>
    public interface IRoleHeroDataLogic
    {
        IRoleData GetHeroIRoleData();
        List<IRoleData> GetFriendIRoleData();
    }
}
