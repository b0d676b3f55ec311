/*
 * Fills one jewel row. LoadContent caches child widgets once in Awake. Then one of two
 * SetGeniusInfo overloads picks the jewel, wires the single choose button and switches between the
 * empty and equipped views. The first overload shows what JewelManager has equipped at a position
 * and slot, and makes the button unequip it. The second shows a jewel given by the caller and
 * makes the button equip it there. RefreshUI runs only when a jewel is present, since it reads the
 * jewel's fields.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class ChangeJewelItem : MonoBehaviour
    {

        /// <summary>
        /// 创建一个changejewelitem所需的data的类
        /// </summary>
        public class ChangeJewelItemData : LoopItemData
        {
            public JewelBaseInfo JewelData;                      //携带的宝石信息

            /// <summary>
            /// Stores the given jewel as is; a null argument is not rejected.
            /// </summary>
            public ChangeJewelItemData(JewelBaseInfo geInfo)
            {
                JewelData = geInfo;
            }
        }

        GameObject empty;
        GameObject equiped;

        UISprite jewelIcon;                                           //宝石icon
        UISprite jewel_frame;                                         //宝石的frame
        UILabel label_name;                                             //宝石的名字
        UILabel label_des;                                              //宝石的描述
        UILabel label_num;                                              //宝石的数量
        GameObject btn_choose;                                          //选择按钮
        UILabel label_choose;                                           //选择还是卸下；

        JewelBaseInfo thisJewelInfo;                                        //自己的宝石信息

        void Awake()
        {
            LoadContent();
        }

        /// <summary>
        /// 加载prefab内容
        /// </summary>
        void LoadContent()
        {
            empty = MMUIHelper.FindDeepChild(gameObject, "empty").gameObject;
            jewel_frame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "jewel_frame");
            equiped = MMUIHelper.FindDeepChild(gameObject, "equiped").gameObject;
            // The icon, description and choose button are looked up under the equipped node, so
            // they are hidden with it when the slot is empty.
            jewelIcon = MMUIHelper.FindDeepChild<UISprite>(equiped, "jewelIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_des  = MMUIHelper.FindDeepChild<UILabel>(equiped, "label_des");
            label_num  = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            btn_choose      = MMUIHelper.FindDeepChild(equiped, "btn_choose").gameObject;
            label_choose    = MMUIHelper.FindDeepChild<UILabel>(btn_choose, "label_choose");
        }

        /// <summary>
        /// 传入宝石信息的修改入口
        /// </summary>
        public void SetGeniusInfo(EquipPos pos,int posId)
        {
            // Reads the equipped jewel by position, then by slot id; a null entry selects the
            // empty view below.
            thisJewelInfo = JewelManager.Instance.EquipJewelDic[pos][posId];
            label_choose.text = "卸下";

            btn_choose.GetComponent<UISprite>().spriteName = "tianfu_button_1";
            btn_choose.GetComponent<UIButton>().normalSprite = "tianfu_button_1";

            // Assigning onClick replaces any handler from an earlier call, so a reused row never
            // fires both equip and unequip. The closure captures pos and posId from this call.
            UIEventListener.Get(btn_choose).onClick = delegate(GameObject go)
            {
                JewelManager.Instance.UnEquipJewel(pos, posId);
            };

            if (thisJewelInfo == null)
            {
                empty.SetActive(true);
                equiped.SetActive(false);
            }
            else
            {
                empty.SetActive(false);
                equiped.SetActive(true);
                RefreshUI();
            }
        }
        /// <summary>
        /// Same flow as the overload above, but the jewel comes from the caller rather than
        /// JewelManager, and clicking equips theJewel into pos and posId.
        /// </summary>
        public void SetGeniusInfo(JewelBaseInfo theJewel,EquipPos pos, int posId)
        {
            thisJewelInfo = theJewel;
            label_choose.text = "镶嵌";

            btn_choose.GetComponent<UISprite>().spriteName = "6.1_button_1";
            btn_choose.GetComponent<UIButton>().normalSprite = "6.1_button_1";

            UIEventListener.Get(btn_choose).onClick = delegate(GameObject go)
            {
                JewelManager.Instance.EquipJewel(pos,theJewel, posId);
            };

            if (thisJewelInfo == null)
            {
                empty.SetActive(true);
                equiped.SetActive(false);
            }
            else
            {
                empty.SetActive(false);
                equiped.SetActive(true);
                RefreshUI();
            }
        }

        /// <summary>
        /// 更新ui内容
        /// </summary>
        private void RefreshUI()        
        {
            // Expects thisJewelInfo to be non-null; both callers reach this only in their non-null
            // branch.
            jewelIcon.spriteName = JewelUIUtil.GetJewelSpriteName(thisJewelInfo);
            jewel_frame.spriteName = JewelUIUtil.GetJewelFrameName(thisJewelInfo);
            label_name.text = MMUIHelper.BuildString(thisJewelInfo.Name);
            label_des.text = thisJewelInfo.ShowDescribe;
            // The count comes from the bag keyed by the jewel's Id; for example, 3 held gives
            // '已持有： 3'.
            label_num.text = "已持有： "+JewelManager.Instance.JewelsBag[thisJewelInfo.Id];
        }
    }
}
