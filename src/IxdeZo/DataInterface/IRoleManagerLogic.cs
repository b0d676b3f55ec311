/*
 * Each method hands the stage the data for one kind of role it puts on the field. Only GiveMeAHero
 * returns a single role; every other call returns a list, from friend heroes and monsters to
 * bosses, PVP enemies and coin or exp monsters.
 */
using System.Collections.Generic;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// Hands the stage the roles to put on the field (RoleDataManager).
    /// </summary>
    public interface IRoleManagerLogic
    {
        IRoleBehaviorData GiveMeAHero();
        List<IRoleBehaviorData> GiveMeFriendHero();
        List<IRoleBehaviorData> GiveMeSomeMonster();
        List<IRoleBehaviorData> GiveMeSomeSecretMonster();
        List<IRoleBehaviorData> GiveMeBoss();
        List<IRoleBehaviorData> GiveMeSecretBoss();
        List<IRoleBehaviorData> GiveMeDungeonBoss();
        List<IRoleBehaviorData> GiveMeGuildBoss();
        List<IRoleBehaviorData> GiveMePVPEnemey();
        List<IRoleBehaviorData> GiveMeCoinMonster();
        List<IRoleBehaviorData> GiveMeExpMonster();
    }
}
