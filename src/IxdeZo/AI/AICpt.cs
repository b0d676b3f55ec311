using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Map;
using IxdeZo.Role;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.AI
{
    /// <summary>
    /// Moves and attacks for a role: it takes the nearest living enemy, walks up to its attack
    /// range and hits it every attack interval (shortened by attack speed). With no enemy the
    /// leading hero walks on to the next room, where the stage puts the next enemies
    /// (StageShell.OnEnemyBorn); a following hero keeps behind the leader.
    /// </summary>
    public class AICpt : MonoBehaviour
    {
        /// <summary>
        /// A friend hero that has just taken the lead.
        /// </summary>
        public bool OnFriendHeroCreate;

        /// <summary>
        /// The enemies of the current room must be beaten before the hero walks on.
        /// </summary>
        public bool pendingClearStage;

        public RoleCpt Target;

        private RoleCpt role;
        private float attackTimer;
        private RoomObj nextRoom;

        private const float MeleeRange = 1.5f;
        private const float ShootRangeUnit = 4f;
        private const float AoeRadius = 3f;
        private const float FollowDistance = 2f;

        public void Awake()
        {
            role = GetComponent<RoleCpt>();
        }

        /// <summary>
        /// The hero starts in the room it was born in, with no room to walk to yet.
        /// </summary>
        public void OnStart()
        {
            nextRoom = null;
            Target = null;
            attackTimer = 0;
        }

        public float AttackRange
        {
            get
            {
                return role.RoleData.ShootRange > 0 ? role.RoleData.ShootRange * ShootRangeUnit : MeleeRange;
            }
        }

        public void Update()
        {
            if (role == null || role.RoleData == null || role.IsDead || !role.IsAIOn || role.IsStuned)
            {
                return;
            }
            List<RoleCpt> enemies = RoleManager.Instance.EnemiesOf(role);
            if (Target == null || !enemies.Contains(Target))
            {
                Target = Nearest(enemies);
                attackTimer = role.RoleData.CurrentAttackInterval;
            }
            if (Target == null)
            {
                Hero hero = role as Hero;
                if (hero != null)
                {
                    if (hero.IsMainHero || RoleManager.Instance.MainHero() == hero)
                    {
                        Explore();
                    }
                    else
                    {
                        FollowMainHero();
                    }
                }
                return;
            }
            Vector3 toTarget = Target.transform.position - transform.position;
            toTarget.y = 0;
            LookAt(Target.transform.position);
            if (toTarget.magnitude > AttackRange)
            {
                // It walks a little inside its range, so that it is in range once there.
                MoveTowards(Target.transform.position, toTarget.magnitude - AttackRange * 0.9f);
                return;
            }
            attackTimer -= Time.deltaTime;
            if (attackTimer <= 0)
            {
                attackTimer += role.RoleData.CurrentAttackInterval;
                Attack(Target, enemies);
            }
        }

        private void Attack(RoleCpt target, List<RoleCpt> enemies)
        {
            HitMessage hitMessage = new HitMessage();
            hitMessage.RoleFrom = role;
            hitMessage.RoleTo = target;
            hitMessage.IsCrit = Random.value < RoleDataManager.Instance.GetCritChance(role, target);
            if (role.RoleData.HasHitAoe)
            {
                foreach (RoleCpt enemy in enemies)
                {
                    if (enemy != target && (enemy.transform.position - target.transform.position).magnitude <= AoeRadius)
                    {
                        hitMessage.AoeRoleList.Add(enemy);
                    }
                }
            }
            RoleDataManager.Instance.ProcessHit(hitMessage);
        }

        private RoleCpt Nearest(List<RoleCpt> enemies)
        {
            RoleCpt nearest = null;
            float best = float.MaxValue;
            foreach (RoleCpt enemy in enemies)
            {
                float d = (enemy.transform.position - transform.position).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    nearest = enemy;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The leading hero walks to a room next to the one it stands in; on arriving it enters
        /// or leaves a secret stage when one is pending and calls the next enemies.
        /// </summary>
        private void Explore()
        {
            StageShell shell = IxdeZo.Utils.Singleton<StageShell>.Instance;
            if (!shell.IsStart)
            {
                return;
            }
            if (OnFriendHeroCreate)
            {
                OnFriendHeroCreate = false;
                nextRoom = null;
            }
            if (pendingClearStage)
            {
                if (RoleManager.Instance.Monsters().Count > 0)
                {
                    return;
                }
                pendingClearStage = false;
            }
            if (nextRoom == null)
            {
                nextRoom = MoveAPI.GetNextRoom(transform.position);
            }
            Vector3 toRoom = nextRoom.transform.position - transform.position;
            toRoom.y = 0;
            LookAt(nextRoom.transform.position);
            if (toRoom.magnitude > 0.1f)
            {
                MoveTowards(nextRoom.transform.position, toRoom.magnitude);
                return;
            }
            RoomObj room = nextRoom;
            nextRoom = null;
            EnterRoom(shell, room);
        }

        private void EnterRoom(StageShell shell, RoomObj room)
        {
            shell.OnGotoNextRoom();
            if (shell.m_pendingStartSecret)
            {
                shell.m_pendingStartSecret = false;
                shell.CurrentStageType = StageShell.StageType.Secret;
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "EnterSecret");
                shell.AddFriendHero();
            }
            else if (shell.m_PendingExitSecrect && !shell.m_PendingSecretBoss && shell.CurrentStageType == StageShell.StageType.Secret)
            {
                RoleManager.Instance.RecycleFriendHero();
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "QuitSecret");
            }
            // In the normal stage another player's ghost may walk by.
            if (shell.CurrentStageType == StageShell.StageType.Normal)
            {
                shell.RequestAGhost();
            }
            shell.EnemyPosList = MoveAPI.GetEnemyPoints(room, transform.forward);
            shell.m_PendingEnemyBorn = true;
            shell.OnEnemyBorn();
        }

        private void FollowMainHero()
        {
            Hero main = RoleManager.Instance.MainHero();
            if (main == null || main == role)
            {
                return;
            }
            Vector3 place = main.transform.position - main.transform.forward * FollowDistance;
            Vector3 toPlace = place - transform.position;
            toPlace.y = 0;
            if (toPlace.magnitude > 0.1f)
            {
                LookAt(place);
                MoveTowards(place, toPlace.magnitude);
            }
        }

        private void MoveTowards(Vector3 position, float maxDistance)
        {
            float step = System.Math.Min(role.RoleData.Mydata.MoveSpeed * Time.deltaTime, maxDistance);
            Vector3 dir = position - transform.position;
            dir.y = 0;
            transform.position += dir.normalized * step;
        }

        private void LookAt(Vector3 position)
        {
            position.y = transform.position.y;
            if ((position - transform.position).sqrMagnitude > 0.0001f)
            {
                transform.LookAt(position);
            }
        }
    }
}
