/*
 * Supplies the combatant data for each kind of fight, drawing on the current hero, stage, dungeon,
 * guild, PVP and secret-stage managers. GetSomeMonsterIRoleData and GetBossIRoleData refill member
 * lists that are cleared on each call, so a list they return changes on the next call; the other
 * methods build new lists. Regular monsters get a random model and scale, and bosses get a boss
 * scale. Gold and experience monsters are derived from the current stage's MonId1 monster.
 */
using System.Collections.Generic;
using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    /// <summary>
    /// 提供游戏中所有战斗的数据
    /// </summary>
	public class DataLogicManager : Singleton<DataLogicManager>, IRoleHeroDataLogic, IRoleMonsterDataLogic
    {
        /// <summary>
        /// Returned by GetSomeMonsterIRoleData; callers must not keep it across calls, because the
        /// next call clears and refills it.
        /// </summary>
        private List<IRoleData> mRoleDataList = new List<IRoleData>();

        private List<IRoleData> bossRoleDataList = new List<IRoleData>();

        private List<IRoleData> dungeonBossRoleDataList = new List<IRoleData>();
        public IRoleData GetHeroIRoleData()
        {
            return User.Me.CurHero;
        }

        public List<IRoleData> GetFriendIRoleData()
        {
            // The single teammate is wrapped in a new one-element list.
            return new List<IRoleData>() { SecretStageManager.Instance.CurrentTeamMate };
        }

        public List<IRoleData> GetSomeMonsterIRoleData()
        {
            mRoleDataList.Clear();
            var monsterList = StageManager.Instance.CurrentStage.GetSomeMonsters();
	        // Fetched once before the loop, so every monster in this batch gets the same group and
	        // skin index.
	        var groupIndex = MonsterManager.Instance.GetGroupIndex();
	        var skinIndex = MonsterManager.Instance.GetGroupIndex();
	        foreach (var monster in monsterList)
            {
                mRoleDataList.Add(monster);
		        monster.SetRandomModelName(groupIndex, skinIndex);
                monster.SetRandomScale();
            }
            return mRoleDataList;
        }

        public List<IRoleData> GetCoinMonsterIRoleData()
        {
	        MonsterInfo origin = MonsterManager.Instance.MonsterList.Find(m => m.ID == StageManager.Instance.CurrentStage.MonId1);
	        // Level, ratio and model are set on the GetCopy result, not on the MonsterManager
	        // entry.
	        MonsterInfo coinMon = origin.GetCopy();
	        coinMon.SetLevel(StageManager.Instance.CurrentStage.MonLevel);
	        // Gold and experience monsters differ only in model name and in which SetRatio
	        // argument takes the UniData ratio; the other argument is 1.
	        coinMon.SetRatio(MonoSingleton<UniData>.Instance.GoldMonsterRatio, 1);
			coinMon.SetModelName("Monster_TB_Coin");
            return new List<IRoleData>() { coinMon };
        }

        public List<IRoleData> GetExpMonsterIRoleData()
        {
            MonsterInfo origin = MonsterManager.Instance.MonsterList.Find(m => m.ID == StageManager.Instance.CurrentStage.MonId1);
            MonsterInfo coinMon = origin.GetCopy();
            coinMon.SetLevel(StageManager.Instance.CurrentStage.MonLevel);
			coinMon.SetRatio(1, MonoSingleton<UniData>.Instance.ExpMonsterRatio);
			coinMon.SetModelName("Monster_TB_Exp");
            return new List<IRoleData>() { coinMon };
        }

        public List<IRoleData> GetGuildBossIRoleData()
        {
            return new List<IRoleData>() { GuildDataManager.Instance.CurSelectGuildBoss.GetGuildBoss() };
        }

        public List<IRoleData> GetBossIRoleData()
        {
	        bossRoleDataList.Clear();
            List<MonsterInfo> bosList = StageManager.Instance.CurrentStage.GetBoss();
            foreach (var boss in bosList)
            {
                bossRoleDataList.Add(boss);
                // Boss scale is applied as each boss is added.
                boss.SetBossScale();
            }
	        return bossRoleDataList;
        }

        public List<IRoleData> GetDungeonBossIRoleData()
        {
            dungeonBossRoleDataList.Clear();
            // Returns a new list; dungeonBossRoleDataList is cleared but not returned.
            return new List<IRoleData>() { DungeonManager.Instance.CurSelect.GetDungeonBoss() };
        }

        public List<IRoleData> GetPVPEnemyIRoleData()
        {
            return new List<IRoleData>() { PvpManager.Instance.CurrentOpponent };
        }

        public List<IRoleData> GetSecretMonsterIRoleData()
        {
	        // Builds a new list on each call, unlike GetSomeMonsterIRoleData, so earlier results
	        // stay intact.
	        List<IRoleData> monsterList = new List<IRoleData>();
            var monsters = SecretStageManager.Instance.GetSomeMonsters();
	        var groupIndex = MonsterManager.Instance.GetGroupIndex();
	        var skinIndex = MonsterManager.Instance.GetGroupIndex();
	        foreach (var monster in monsters)
	        {
		        monsterList.Add(monster);
				monster.SetRandomModelName(groupIndex, skinIndex);
				monster.SetRandomScale();
	        }
            return monsterList;
        }

        public List<IRoleData> GetSecretBossIRoleData()
        {
	        List<IRoleData> bossList = new List<IRoleData>();
            var boss = SecretStageManager.Instance.GetSecretBoss();
	        // Each boss is added to a new List<IRoleData> to match the return type.
	        foreach (var b in boss)
	        {
		        bossList.Add(b);
	        }
            return bossList;
        }
    }

}
