/*
 * Collects every worn equipment and fashion slot component once in LoadContent, and on each open
 * redraws them, the upgrade task text and the artifact list. Events from UserDataEventManager then
 * redraw only the part they concern: the equip change and refine keys the equipment slots,
 * "ChangeFashion" the fashion slots, the upgrade and rebirth keys the task text. The artifact list
 * is rebuilt only on open and after one of its own buttons is clicked. The subscription made in
 * OnInitialize is removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The hero's detail window: one WearedEquipItemUI slot per equipment position and one
    /// WearedFashionItemUI slot per fashion position, shown again whenever what is worn changes;
    /// and the tasks of the hero's next upgrade or rebirth, with the button that takes it
    /// (UpgradeManager.GoUpgrade); and the hero's artifacts, each with its four attributes and the
    /// buttons that activate or double them (ArtifactInfo.Activate).
    /// </summary>
    public class HeroDetailWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        WearedEquipItemUI[] equipSlots;
        WearedFashionItemUI[] fashionSlots;
        UILabel label_upgradeTask;
        GameObject btn_goUpgrade;
        Transform artifactGrid;
        GameObject artifactItem;

        public override void LoadContent()
        {
            base.LoadContent();
            // The true argument includes inactive children, so slots hidden at load time are still
            // refreshed.
            equipSlots = gameObject.GetComponentsInChildren<WearedEquipItemUI>(true);
            fashionSlots = gameObject.GetComponentsInChildren<WearedFashionItemUI>(true);
            label_upgradeTask = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_upgradeTask");
            btn_goUpgrade = MMUIHelper.FindDeepChild(gameObject, "btn_goUpgrade").gameObject;
            artifactGrid = MMUIHelper.FindDeepChild(gameObject, "artifactGrid");
            artifactItem = MMUIHelper.FindDeepChild(gameObject, "artifactItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Hides the template; RefreshArtifacts activates each clone it makes.
            artifactItem.SetActive(false);
            UIEventListener.Get(btn_goUpgrade).onClick = go => Singleton<UpgradeManager>.Instance.GoUpgrade();
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshEquipSlots();
            RefreshFashionSlots();
            RefreshUpgradeTask();
            RefreshArtifacts();
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Each event key is tested separately and all are ignored while the window is
            // inactive; a key in none of the lists changes nothing.
            if ((key == "ChangeEquip" || key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine") && gameObject.activeSelf)
            {
                RefreshEquipSlots();
            }
            if (key == "ChangeFashion" && gameObject.activeSelf)
            {
                RefreshFashionSlots();
            }
            if ((key == "Upgrade_hero" || key == "Reborn_hero") && gameObject.activeSelf)
            {
                RefreshUpgradeTask();
            }
        }

        /// <summary>
        /// One line per task of the next tier: its name and its progress, e.g. "等级达到20级 12/20".
        /// </summary>
        void RefreshUpgradeTask()
        {
            UpgradeManager upgrade = Singleton<UpgradeManager>.Instance;
            // RefreshData runs first so the task list holds current values before it is read.
            upgrade.RefreshData();
            List<string> lines = new List<string>();
            foreach (UpgradeTaskInfo task in upgrade.CurrentUpgradeTaskList)
            {
                // BuildString joins the parts, e.g. a task at 12 of 20 shows its name then
                // "12/20".
                lines.Add(MMUIHelper.BuildString(task.TaskName, " ", task.CurrentValue, "/", task.TargetValue));
            }
            // Lines are joined by newlines; an empty task list gives an empty label.
            label_upgradeTask.text = string.Join("\n", lines);
        }

        void RefreshEquipSlots()
        {
            foreach (WearedEquipItemUI slot in equipSlots)
            {
                slot.SetEquipInfo();
            }
        }

        void RefreshFashionSlots()
        {
            foreach (WearedFashionItemUI slot in fashionSlots)
            {
                slot.SetFashionInfo();
            }
        }

        /// <summary>
        /// One item per artifact: its name, a line per attribute with its value and state, e.g.
        /// "HP +100 通关第1层激活", and the activate and double buttons while it can do either.
        /// </summary>
        void RefreshArtifacts()
        {
            // Destroys the items of the last build, so a rebuild after a button click does not
            // duplicate them.
            MMUIHelper.DestroyAllChildren(artifactGrid);
            foreach (ArtifactInfo info in User.Me.CurHero.ArtifactList)
            {
                // This local is captured by both button lambdas below, so each item's buttons act
                // on its own artifact.
                ArtifactInfo artifact = info;
                GameObject go = (GameObject)Object.Instantiate(artifactItem);
                go.name = "artifactItem" + artifact.Id;
                go.transform.parent = artifactGrid;
                go.SetActive(true);
                List<string> lines = new List<string> { artifact.Name };
                // Attributes are numbered 1 to 4 for each per-index call on ArtifactInfo.
                for (int i = 1; i <= 4; i++)
                {
                    // Not activated shows the floor that activates it, e.g. "通关第1层激活"; activated
                    // and doubled shows "已翻倍"; activated only shows the total refine level that
                    // doubles it.
                    string state = !artifact.IsActivate(i) ? "通关第" + artifact.ActivateNeed(i) + "层激活"
                        : artifact.IsDouble(i) ? "已翻倍" : "已激活，精炼总等级" + artifact.DoubleNeed(i) + "翻倍";
                    // A doubled attribute shows twice its value, e.g. a Value of 100 shows "+200".
                    lines.Add(MMUIHelper.BuildString(artifact.Attri(i), " +", artifact.IsDouble(i) ? artifact.Value(i) * 2 : artifact.Value(i), " ", state));
                }
                MMUIHelper.FindDeepChild<UILabel>(go, "label_attri").text = string.Join("\n", lines);
                GameObject btn_activate = MMUIHelper.FindDeepChild(go, "btn_activate").gameObject;
                GameObject btn_double = MMUIHelper.FindDeepChild(go, "btn_double").gameObject;
                // Each button is shown only while the artifact can take that step, as CanActivate
                // and CanDouble report.
                btn_activate.SetActive(artifact.CanActivate);
                btn_double.SetActive(artifact.CanDouble);
                // Activate(false) activates and Activate(true) doubles; the list is then rebuilt,
                // which destroys this item, clicked button included.
                UIEventListener.Get(btn_activate).onClick = go2 => { artifact.Activate(false); RefreshArtifacts(); };
                UIEventListener.Get(btn_double).onClick = go2 => { artifact.Activate(true); RefreshArtifacts(); };
            }
        }
    }
}
