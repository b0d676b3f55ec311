/*
 * Opens popups in response to user-data change events, and handles two global inputs each frame: a
 * tap on a popup's mask closes that popup, and Escape asks whether to quit. Init subscribes
 * UIResponceOnValueChange to UserDataEventManager and OnDestroy removes it, so events are handled
 * only between those two calls. The handler switches on the event key. New equipment or fashion
 * offers to open the matching change popup while certain windows are open, and a power change
 * shows a short message list unless loading is on screen. The helper methods compare two attribute
 * dictionaries and return the attributes that fell or rose by at least one point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using FensaVel.UI;
using FensaVel;

namespace IxdeZo.Data
{
    public class PopupManager : MonoSingleton<PopupManager> , IValueChangeEventListener
    {
        /// <summary>
        /// Attributes grouped as general stats, then physical, then magic.
        /// </summary>
        SLAttri[] SLAttriOrder = new SLAttri[]{
            SLAttri.HP,//生命值
            SLAttri.Hit,//命中率
            SLAttri.Dodge,//闪避率
            SLAttri.AttackSpeed,//攻击速度
            SLAttri.Critical,//暴击率
            SLAttri.Tenacity,//韧性

            SLAttri.PhyAttack,//物理攻击
            SLAttri.Armour,//物理防御
            SLAttri.Arp,//物理穿透

            SLAttri.MagAttack,//魔法攻击 
            SLAttri.MagicRes,//魔法抗性
            SLAttri.Mgp//魔法穿透
        };

        public bool IsListening { get; set; }
        private UnityEngine.Camera uiCamera;
        /// <summary>
        /// Found by name on first use. It is found again if the cached camera has been destroyed,
        /// because Unity's null check treats a destroyed object as null.
        /// </summary>
        UnityEngine.Camera UICamera
        {
            get
            {
                if (uiCamera == null)
                {
                    uiCamera = GameObject.Find("UICamera").GetComponent<UnityEngine.Camera>();
                }
                return uiCamera;
            }
        }

        /// <summary>
        /// Each Register call adds one more subscription, so registering the same source twice
        /// delivers every event twice.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// newValue has to match the key: an EquipInfo for GetEquip, a FashionInfo for GetFashion,
        /// and a List&lt;string&gt; for TotalPowerChange. The first two are cast with as and then
        /// dereferenced, so a value of another type ends in a NullReferenceException.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "GetEquip")
            {
                EquipInfo equip = newValue as EquipInfo;
                // Equipment not flagged as new never triggers a popup.
                if (!equip.IsNew)
                {
                    return;
                }

                // While the offline bonus popup is showing, the prompt is skipped rather than
                // stacked on top of it.
                if (Singleton<FensaVel.UI.MMUIManager>.Instance.IsWindowOpen("OfflineBonusPopup"))
                {
                    return;
                }
                StageState curState = StageStateManager.Instance.CurStageState;
                // The player is prompted only while the melt or store window is open. Otherwise
                // the new equipment arrives without a popup.
                if (Singleton<FensaVel.UI.MMUIManager>.Instance.IsWindowOpen("MeltWindow") || Singleton<FensaVel.UI.MMUIManager>.Instance.IsWindowOpen("StoreWindow"))
                {
                    // The change popup opens only if the player confirms, and it receives the slot
                    // as the equipment position string.
                    Action yesAction = () =>
                    {
                        Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("ChangeEquipPopup", new Hashtable
                        {
                            {"EquipPosition", equip.EquipPosition.ToString()}
                        });
                    };


                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("NormalMessagePopup", new Hashtable{
                            {"content", Localization.Get("getBetterEquip")},
                            {"action_yes", yesAction}
                    });
                }
            }
            else if (key == "GetFashion")
            {
                FashionInfo fashion = newValue as FashionInfo;
                if (!fashion.IsNew)
                {
                    return;
                }

                if (Singleton<FensaVel.UI.MMUIManager>.Instance.IsWindowOpen("OfflineBonusPopup"))
                {
                    return;
                }
                StageState curState = StageStateManager.Instance.CurStageState;
                // Fashion prompts are also held back during either boss challenge state, which the
                // equipment branch does not check.
                if (curState == StageState.ChallengeBoss || curState == StageState.ChallengeDungeonBoss)
                {
                    return;
                }
                // Only the store window triggers the fashion prompt.
                if (Singleton<FensaVel.UI.MMUIManager>.Instance.IsWindowOpen("StoreWindow"))
                {
                    Action yesAction = () =>
                    {
                        Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("ChangeFashionPopup", new Hashtable
                        {
                            {"FashionPosition", fashion.FaPosition}
                        });
                    };


                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("NormalMessagePopup", new Hashtable{
                            {"content", "获得了崭新的时装，赶紧去穿上吧！"},
                            {"action_yes", yesAction}
                    });

                }
            }
            else if (key == "TotalPowerChange")
            {
                List<string> textList = newValue as List<string>;
                // A null or empty list shows nothing, and the list is also skipped while the
                // loading popup is open.
                if (textList != null && textList.Count > 0 && !Singleton<MMUIManager>.Instance.IsWindowOpen("LoadingPopup"))
                {
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("ShortPopUpWindow", new Hashtable
                        { {"MessageList", textList}, { "PowerChange", true } 
                    });
                }
            }
        }

        public void Init()
        {
            // UIResponceOnValueChange receives nothing until Init has run.
            Register(UserDataEventManager.Instance);
        }

        void OnDestroy()
        {
            UnRegister(UserDataEventManager.Instance);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                // Only the closest 3D collider along the ray from the UI camera is hit, so the
                // mask must be the first collider under the pointer.
                Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // The hit object must be named exactly mask. The owning window is then found
                    // by searching up its parents.
                    if (hit.collider.gameObject.name == "mask")
                    {
                        MMUIBaseWindow window = hit.collider.gameObject.GetComponentInParent<MMUIBaseWindow>();
                        // All three conditions must hold: the window is a popup, it allows closing
                        // by tapping outside it, and IsReadyForGuider is true.
                        if (window != null && window.WindowInfo.WindowType == UIWindowType.PopUp && window.WindowInfo.EnableSpaceClose)
                        {
                            if (window.IsReadyForGuider)
                            {
                                Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow(window.WindowInfo.WindowKeyName);
                            }
                        }
                    }
                }

            }

            // Unity also reports the Android back button as Escape, so back opens this
            // confirmation. The game quits only from the yes action.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Action yesAction = () =>
                {
                    Application.Quit();
                };

                Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("NormalMessagePopup", new Hashtable{
                            {"content", Localization.Get("sureQuitGame")},
                            {"action_yes", yesAction}
                    });
            }

        }

        

        Dictionary<SLAttri, float> GetLoweredAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            // Returns the attributes that dropped. A key missing from cur is reported with its
            // last value, which is positive. A key present in both with a drop of at least 1.0 is
            // reported as the negative difference. For example, HP 100 then 98.5 gives -1.5, while
            // 100 then 99.5 is ignored.
            Dictionary<SLAttri, float> res = new Dictionary<SLAttri, float>();
            foreach (var item in last)
            {
                SLAttri type = item.Key;
                float value = item.Value;
                if (!cur.ContainsKey(type))
                {
                    res.Add(type, value);
                }

                if (cur.ContainsKey(type) && cur[type] < value && value - cur[type] >= 1.0f)
                {
                    res.Add(type, cur[type] - value);
                }
            }

            return res;
        }

        Dictionary<SLAttri, float> GetRisedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            // Mirrors GetLoweredAttriList, but walks cur. A key new in cur is reported with its
            // full value, and a rise of at least 1.0 is reported as the positive difference; for
            // example, Hit 10 then 12 gives 2.
            Dictionary<SLAttri, float> res = new Dictionary<SLAttri, float>();
            foreach (var item in cur)
            {
                SLAttri type = item.Key;
                float value = item.Value;

                if (!last.ContainsKey(type))
                {
                    res.Add(type, value);
                }
                if (last.ContainsKey(type) && value - last[type] >= 1.0f)
                {
                    res.Add(type, value - last[type]);
                }
            }
            return res;
        }

        Dictionary<SLAttri, float> GetChangedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            // Add cannot collide here. A key present in both dictionaries needs a drop of at least
            // 1 to be in res and a rise of at least 1 to be in res2, which cannot both be true. A
            // missing key lands on only one side: lowered takes keys absent from cur, and risen
            // takes keys absent from last.
            Dictionary<SLAttri, float> res = GetLoweredAttriList(last, cur);
            Dictionary<SLAttri, float> res2 = GetRisedAttriList(last, cur);

            foreach (var item in res2)
            {
                res.Add(item.Key, item.Value);
            }

            return res;
        }
    }
}
