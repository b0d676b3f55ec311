/*
 * Turns a jump key string into navigation. Most keys name a window to open, gated by whether the
 * guider has unlocked the matching module. A locked module shows a short message instead, and some
 * keys also require that no challenge is in progress. Unlisted keys open a window of the same name
 * without any unlock check, and a null or empty key does nothing.
 */
using System;
using IxdeZo.Stage;
using FensaVel.Guider;
using FensaVel.UI;

namespace IxdeZo.Data
{
    public static class JumpHelper
    {

        public static void JumpTo(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // When PvP is unlocked but GetChallengeAvailable is false, nothing happens and no
            // message is shown.
            if (key == "PvpWindow")
            {
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.PVP))
                {
                    if (StageShell.Instance.GetChallengeAvailable())
                    {
                        PvpManager.Instance.EnterPvp();
                    }
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "竞技场尚未开启！" });
                }
            }
            else if (key == "BuildWindow")
            {
                // Opens a window with a different name, passing SelectPage set to Make, and
                // applies no unlock check.
                MMUIManager.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash("SelectPage", "Make"));
            }
            else if (key == "FastFightPopup")
            {
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.FastFight))
                {
                    MMUIManager.Instance.OpenWindow(key);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "快速战斗尚未开启！" });
                }
            }
            else if (key == "HeroDetailWindow")//精炼
            {
                // This key is gated by the Refine module rather than by a module named after the
                // window.
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Refine))
                {
                    MMUIManager.Instance.OpenWindow(key);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "精炼尚未开启！" });
                }
            }
            else if (key == "SkillWindow")
            {
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Skill))
                {
                    MMUIManager.Instance.OpenWindow(key);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "技能尚未开启！" });
                }
            }
            else if (key == "GeniusWindow")
            {
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Genius))
                {
                    MMUIManager.Instance.OpenWindow(key);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "天赋尚未开启！" });
                }
            }
            else if (key == "DungeonWindow")//地牢
            {
                // Gated by the Artifact module, then three checks run in order (unlocked, no
                // challenge running, no dungeon boss fight), and each failure shows its own
                // message.
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Artifact))
                {
                    if (StageShell.Instance.GetChallengeAvailable())
                    {
                        if (StageShell.Instance.m_FightingDungeonBoss)
                        {
                            MessageHelper.ShowShortMessage(new string[] { "您正在挑战地牢首领！" });
                        }
                        else
                        {
                            MMUIManager.Instance.OpenWindow(key);
                        }
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage(new string[] { "请先退出当前挑战！" });
                    }
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "地牢尚未开启！" });
                }
            }
            else if (key == "TeamWindow")//组队
            {
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Team))
                {
                    // As with PvP, an unlocked module with an unavailable challenge does nothing
                    // and shows no message.
                    if (StageShell.Instance.GetChallengeAvailable())
                    {
                        MMUIManager.Instance.OpenWindow("TeamWindow");
                    }
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "组队尚未开启！" });
                }
            }
            else if (key == "PetCultivateWindow")
            {
                // Gated by the PetCommon module.
                if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.PetCommon))
                {
                    MMUIManager.Instance.OpenWindow("PetCultivateWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { "宠物尚未开启！" });
                }
            }
            else if (key == "GuildMainWindow")
            {
                // The guild's entrance: the hall of the hero's guild, else the window to create or
                // join one.
                if (GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
                {
                    GuildDataManager.Instance.InitGuildMainData();
                }
                else
                {
                    MMUIManager.Instance.OpenWindow("GuildCreateJoinWindow");
                }
            }
            else
            {
                // Fallback: the key itself is used as the window name, with no unlock or challenge
                // checks.
                MMUIManager.Instance.OpenWindow(key);
            }
        }

    }
}
