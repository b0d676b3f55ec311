/*
 * Creates roles as GameObjects, keeps each created role in one list, and answers the queries shown
 * here (my hero, main hero, heroes, monsters, enemies) by scanning that list in order on every
 * call. Roles come from CreateRole and pets from CreatePet, and both add to the list. RemoveRole,
 * Reset and the friend and death handling take roles out or recycle them. When a role dies,
 * OnRoleDie picks a path by its type: a monster's death may end the fight through
 * OnEnemiesCleared, and the player's hero's death goes through OnMyHeroDead. Both of these read
 * and clear StageShell's fight flags to tell which fight ended and whom to notify.
 */
using System.Collections.Generic;
using IxdeZo.AI;
using IxdeZo.Data;
using IxdeZo.DataInterface;
using IxdeZo.Fashion;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// Puts roles on the field from their IRoleBehaviorData and keeps the list of them: the
    /// player's hero (Me, MyHero), the hero that leads (MainHero), a friend or ghost hero, the
    /// enemies and the pets. It also settles what a death means for the stage.
    /// </summary>
    public class RoleManager : Singleton<RoleManager>
    {
        /// <summary>
        /// Every role created here, in creation order. The queries below return the first match in
        /// this order, so the earliest added matching hero wins.
        /// </summary>
        private List<RoleCpt> roles = new List<RoleCpt>();

        /// <summary>
        /// Not cached: each read scans roles through MyHero, and it is null when no such hero
        /// exists yet.
        /// </summary>
        public Hero Me
        {
            get { return MyHero(); }
        }

        /// <summary>
        /// The player's own hero: the hero that is neither a friend nor a ghost.
        /// </summary>
        public Hero MyHero()
        {
            // Returns the first matching hero in list order. It is null when there is none, for
            // example before the hero is created or after Reset.
            foreach (RoleCpt role in roles)
            {
                Hero hero = role as Hero;
                if (hero != null && !hero.IsFriendHero && !hero.IsGhostHero)
                {
                    return hero;
                }
            }
            return null;
        }

        /// <summary>
        /// The hero the others follow; the player's own when none is marked.
        /// </summary>
        public Hero MainHero()
        {
            // A ghost is skipped even when it is marked main, so a ghost never leads.
            foreach (RoleCpt role in roles)
            {
                Hero hero = role as Hero;
                if (hero != null && hero.IsMainHero && !hero.IsGhostHero)
                {
                    return hero;
                }
            }
            // With no hero marked main this falls back to MyHero, which can itself be null.
            return MyHero();
        }

        /// <summary>
        /// The heroes that fight: the player's and a friend, not a ghost.
        /// </summary>
        public List<Hero> AllHero()
        {
            // A new list on each call, so callers may recycle heroes while iterating it, as
            // RecycleFriendHero does.
            List<Hero> list = new List<Hero>();
            foreach (RoleCpt role in roles)
            {
                Hero hero = role as Hero;
                if (hero != null && !hero.IsGhostHero)
                {
                    list.Add(hero);
                }
            }
            return list;
        }

        public List<Monster> Monsters()
        {
            // Bosses and summoned monsters are counted alike. OnRoleDie uses the size of this list
            // to decide that a fight is won.
            List<Monster> list = new List<Monster>();
            foreach (RoleCpt role in roles)
            {
                Monster monster = role as Monster;
                if (monster != null)
                {
                    list.Add(monster);
                }
            }
            return list;
        }

        public List<RoleCpt> Roles()
        {
            // The live list, not a copy: anything a caller adds or removes changes the manager's
            // state.
            return roles;
        }

        /// <summary>
        /// Living roles of the other side that can be attacked (pets are not).
        /// </summary>
        public List<RoleCpt> EnemiesOf(RoleCpt role)
        {
            // Sides are told apart by TeamID alone. Heroes are created on team 0 and monsters on
            // team 1, so for a hero this yields the living monsters, and for a monster the living,
            // non-ghost heroes. A role whose RoleData is null is left out, and role itself must
            // not be null.
            List<RoleCpt> list = new List<RoleCpt>();
            foreach (RoleCpt other in roles)
            {
                if (other.TeamID != role.TeamID && !(other is Pet) && other.RoleData != null && other.RoleData.ALive && !other.IsDead)
                {
                    Hero hero = other as Hero;
                    if (hero == null || !hero.IsGhostHero)
                    {
                        list.Add(other);
                    }
                }
            }
            return list;
        }

        public void Reset()
        {
            // Enumerates a copy, because if Recycle takes the role out of roles, enumerating roles
            // itself would throw on the changed list. Clear then drops anything Recycle left
            // behind.
            foreach (RoleCpt role in new List<RoleCpt>(roles))
            {
                role.Recycle();
            }
            roles.Clear();
        }

        public GameObject CreateRole(IRoleBehaviorData data)
        {
            // Shorthand for a role that is not a boss; isBoss matters only for monsters.
            return CreateRole(data, false);
        }

        /// <summary>
        /// Heroes (team 0, tagged Player) and enemies (team 1) are made from RoleData; a
        /// GhostHeroData makes a ghost hero that only walks (GhostAI). Every fighting role has an
        /// AICpt; enemies also cast their skills by themselves (SkillAICpt).
        /// </summary>
        public GameObject CreateRole(IRoleBehaviorData data, bool isBoss)
        {
            GameObject go = new GameObject(data.RoleName);
            RoleCpt role;
            if (data is GhostHeroData)
            {
                // A ghost gets team 0 like a hero, but it gets no Player tag, no scale from data
                // and no SkillAICpt. MyHero, MainHero, AllHero and EnemiesOf all skip it.
                Hero ghost = go.AddComponent<Hero>();
                ghost.IsGhostHero = true;
                ghost.Initialize(data, 0);
                go.AddComponent<AICpt>();
                go.AddComponent<GhostAI>();
                go.AddComponent<FashionCpt>();
                role = ghost;
            }
            else
            {
                // Any data other than GhostHeroData must be a RoleData. Any other
                // IRoleBehaviorData makes this cast throw InvalidCastException before a role is
                // added to roles, though the new GameObject already exists by then.
                RoleData roleData = (RoleData)data;
                // Uniform scale from the data: a ScaleValue of 1.2 gives a localScale of (1.2,
                // 1.2, 1.2).
                go.transform.localScale = Vector3.one * roleData.Mydata.ScaleValue;
                // Every RoleType other than Hero is built as a team 1 Monster.
                if (roleData.Mydata.RoleType == RoleTypeEnum.Hero)
                {
                    Hero hero = go.AddComponent<Hero>();
                    hero.Initialize(data, 0);
                    go.tag = "Player";
                    role = hero;
                }
                else
                {
                    Monster monster = go.AddComponent<Monster>();
                    // IsBoss is set before Initialize runs, so it is already in place during
                    // initialization.
                    monster.IsBoss = isBoss;
                    monster.Initialize(data, 1);
                    go.AddComponent<SkillAICpt>().Initialize(monster);
                    role = monster;
                }
                // Heroes and monsters both get AICpt and FashionCpt here; only monsters also got
                // SkillAICpt above.
                go.AddComponent<AICpt>();
                go.AddComponent<FashionCpt>();
            }
            // Passing the same data twice makes two separate roles, each added to the list.
            roles.Add(role);
            return go;
        }

        public Pet CreatePet(RoleCpt master, IPetData petData)
        {
            GameObject go = new GameObject(petData.PetName);
            go.transform.localScale = Vector3.one * petData.ScaleValue;
            Pet pet = go.AddComponent<Pet>();
            pet.InitializePet(master, petData);
            // Each pet already in master.Pets when this line runs pushes the new pet one unit
            // further back on z. With none the offset is (-1.5, 0, -1.5); with two it is (-1.5, 0,
            // -3.5).
            pet.OffsetToMaster = new Vector3(-1.5f, 0, -1.5f - master.Pets.Count);
            // The pet starts at its offset from where the master stands now.
            go.transform.position = master.transform.position + pet.OffsetToMaster;
            // Pets share the roles list, but they are left out of EnemiesOf, and their death has
            // no effect in OnRoleDie.
            roles.Add(pet);
            return pet;
        }

        public void RemoveRole(RoleCpt role)
        {
            // List.Remove drops only the first occurrence and does nothing when the role is
            // absent. Nothing is recycled here.
            roles.Remove(role);
        }

        /// <summary>
        /// A dead enemy gives its reward and leaves; when no enemy is left, the fight the stage was
        /// in is won. A dead friend leaves; the player's hero dying loses the fight, comes back
        /// with full HP and the scene is switched.
        /// </summary>
        public void OnRoleDie(RoleCpt role)
        {
            Monster monster = role as Monster;
            if (monster != null)
            {
                MonsterInfo info = monster.RoleData.Mydata as MonsterInfo;
                // info is null when Mydata is not a MonsterInfo. Summoned monsters give no kill
                // reward.
                if (info != null && !monster.IsSummoned)
                {
                    info.OnKilled();
                }
                monster.Recycle();
                // Counted after Recycle, from whatever is left in roles. The fight is won only
                // when that count is zero.
                if (Monsters().Count == 0)
                {
                    OnEnemiesCleared();
                }
                return;
            }
            Hero hero = role as Hero;
            // Pets and any other role that is not a hero end here with no effect.
            if (hero == null)
            {
                return;
            }
            if (hero.IsFriendHero)
            {
                RecycleFriendHero();
                return;
            }
            OnMyHeroDead(hero);
        }

        /// <summary>
        /// The friend hero leaves the team and the player's hero leads again.
        /// </summary>
        public void RecycleFriendHero()
        {
            // AllHero returns a fresh list, so Recycle can change roles during this loop. Every
            // friend hero is recycled, not just the first.
            foreach (Hero hero in AllHero())
            {
                if (hero.IsFriendHero)
                {
                    hero.Recycle();
                }
            }
            Hero me = MyHero();
            // The player's hero is made main and the camera reset only when it is not main
            // already. With no player hero, nothing switches.
            if (me != null && !me.IsMainHero)
            {
                me.SetMainHero();
                IxdeZo.Camera.HeroCamera.Instance.ResetHero();
            }
        }

        private void OnEnemiesCleared()
        {
            // The StageShell flags are tested in a fixed order, and only the first one that is set
            // gets handled and cleared. A secret stage is tested before all of them, by stage type
            // rather than by flag.
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            // Stays true when the fight that ended was a secret boss, a stage or dungeon boss,
            // PvP, an invasion, a defense or a guild boss. It turns false after a secret monster
            // group or a plain group, so clearing a plain monster group leaves the visual scene as
            // it is.
            bool bossCleared = true;
            if (shell.CurrentStageType == StageShell.StageType.Secret)
            {
                if (shell.m_FightingSecretBoss)
                {
                    shell.m_FightingSecretBoss = false;
                    Singleton<SecretStageManager>.Instance.OnSecretBossClear();
                }
                else
                {
                    shell.m_FightingSecretMonsterGroup = false;
                    Singleton<SecretStageManager>.Instance.OnSecretMonsterClear();
                    bossCleared = false;
                }
            }
            else if (shell.m_FightingBoss)
            {
                shell.m_FightingBoss = false;
                Singleton<StageManager>.Instance.OnStageClear();
            }
            else if (shell.m_FightingDungeonBoss)
            {
                shell.m_FightingDungeonBoss = false;
                Singleton<DungeonManager>.Instance.OnDungeonStageClear();
            }
            else if (shell.m_FightingPVPEnemey)
            {
                shell.m_FightingPVPEnemey = false;
                Singleton<PvpManager>.Instance.EndPvp(Singleton<PvpManager>.Instance.CurrentOpponent, true);
            }
            else if (shell.m_InvadingGhostEnemey)
            {
                shell.m_InvadingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.FightWin();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "DefeatInvadeEnemey");
            }
            else if (shell.m_DefendingGhostEnemey)
            {
                shell.m_DefendingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.DefenseWin();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "DefeatInvadeEnemey");
            }
            else if (shell.m_FightingGuildBoss)
            {
                shell.m_FightingGuildBoss = false;
                MyHero().EndGuildBossFight();
            }
            else
            {
                bossCleared = false;
            }
            // Cleared in every case, so the group fight always ends here.
            shell.m_FightingMonsterGroup = false;
            if (bossCleared)
            {
                shell.SwitchVisualScene();
            }
        }

        private void OnMyHeroDead(Hero hero)
        {
            // Uses the same flag order as OnEnemiesCleared, but has no fallback branch: when no
            // flag is set, only the common ending below runs.
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            if (shell.CurrentStageType == StageShell.StageType.Secret)
            {
                // On a secret stage the friend hero is sent away before the stage is left.
                RecycleFriendHero();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "QuitSecretOnDead");
            }
            else if (shell.m_FightingBoss)
            {
                shell.m_FightingBoss = false;
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "StageFail");
            }
            else if (shell.m_FightingDungeonBoss)
            {
                shell.m_FightingDungeonBoss = false;
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "DungeonFail");
            }
            else if (shell.m_FightingPVPEnemey)
            {
                shell.m_FightingPVPEnemey = false;
                Singleton<PvpManager>.Instance.EndPvp(Singleton<PvpManager>.Instance.CurrentOpponent, false);
            }
            else if (shell.m_InvadingGhostEnemey)
            {
                shell.m_InvadingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.FightLose();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "LoseInvade");
            }
            else if (shell.m_DefendingGhostEnemey)
            {
                shell.m_DefendingGhostEnemey = false;
                Singleton<InvadeDataManager>.Instance.DefenseLose();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "LoseInvade");
            }
            else if (shell.m_FightingGuildBoss)
            {
                shell.m_FightingGuildBoss = false;
                Singleton<GuildDataManager>.Instance.EndGuildBossFight();
            }
            // Whatever the fight, the hero is revived with full HP, IsDead is cleared and the
            // scene switches, so the player's hero does not stay dead.
            shell.m_FightingMonsterGroup = false;
            RoleDataManager.Instance.RebornAndRestoreAllHP(hero);
            hero.IsDead = false;
            shell.SwitchSceneOnHeroDead();
        }
    }
}
