/*
 * Fills one reward slot, used by MailColumnUI and OpenMailUI, from a CommonRewardData: a frame
 * sprite, an icon sprite and a caption. Awake caches the four child widgets when the prefab is
 * instantiated. InitialMailItem and UpdateDepth rely on those cached references. InitialMailItem
 * picks the look by reward type. Currencies use fixed sprite names; the other types go through
 * ItemUIUtil, EquipUIUtil, GeniusUIUtil, PetUIUtil, JewelUIUtil and FashionManager.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;

using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class MailItemUI: MonoBehaviour, IValueChangeEventListener
    {
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }

        /// <summary>
        /// Empty handler. Awake never calls Register, so the slot is not subscribed by anything
        /// here.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
        }

        /// <summary>
        /// Child widgets cached in Awake. bg, Edge and Icon must carry UISprite and ItemLabel must
        /// carry UILabel, as the later GetComponent calls expect.
        /// </summary>
        private GameObject bg;
        private GameObject Edge;
        private GameObject ItemLabel;
        private GameObject Icon;
        // Use this for initialization
        void Awake()
        {
            // Each child name must exist beneath the slot prefab.
            this.bg = this.gameObject.FindDeepChild("bg").gameObject;
            this.Edge = this.gameObject.FindDeepChild("Edge").gameObject;
            this.ItemLabel = this.gameObject.FindDeepChild("ItemLabel").gameObject;
            this.Icon = this.gameObject.FindDeepChild("Icon").gameObject;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Stacks the slot above a base depth: the background at rootDepth + 1, and the frame,
        /// caption and icon at rootDepth + 2. With rootDepth 5 the background draws at 6 and the
        /// rest at 7, on top of it.
        /// </summary>
        public void UpdateDepth(int rootDepth)
        {
            this.bg.GetComponent<UISprite>().depth = rootDepth + 1;
            this.Edge.GetComponent<UISprite>().depth = rootDepth + 2;
            this.ItemLabel.GetComponent<UILabel>().depth = rootDepth + 2;
            this.Icon.GetComponent<UISprite>().depth = rootDepth + 2;
        }

        /// <summary>
        /// Chooses sprites and caption from the reward type; a type not listed keeps whatever the
        /// prefab shows. Each case reads only the field that belongs to its type (Item, Equip,
        /// fashion, FashionReward, Genius, pet, jewel), so that field must be filled for that type.
        /// </summary>
        public void InitialMailItem(CommonRewardData thisItem)
        {
            switch(thisItem.RewardType)
            {

                case CommonRewardType.Gold:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                        this.Icon.GetComponent<UISprite>().spriteName = "ding_5_1";
                        // Currency captions are a name, then "x", then Value; a Value of 500 ends
                        // the caption with x500.
                        this.ItemLabel.GetComponent<UILabel>().text = "金币" + "x" + thisItem.Value.ToString();
                    }
                    break;
                case CommonRewardType.Diamond:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                        this.Icon.GetComponent<UISprite>().spriteName = "ding_5_2";
                        this.ItemLabel.GetComponent<UILabel>().text = "钻石" + "x" + thisItem.Value.ToString();
                    }
                    break;

                case CommonRewardType.Melten:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                        this.Icon.GetComponent<UISprite>().spriteName = "ding_5_5";
                        this.ItemLabel.GetComponent<UILabel>().text = "熔炼值" + "x" + thisItem.Value.ToString();
                    }
                    break;
                case CommonRewardType.Honour:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                        this.Icon.GetComponent<UISprite>().spriteName = "ding_5_3";
                        this.ItemLabel.GetComponent<UILabel>().text = "荣誉" + "x" + thisItem.Value.ToString();
                    }
                    break;

                // Item and Equip take both frame and icon from their helper classes. Their caption
                // is the name only, without Value.
                case CommonRewardType.Item:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(thisItem.Item);
                        this.Icon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(thisItem.Item);
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.Item.Name;
                    }
                    break;

                case CommonRewardType.Equip:
                    {
                        this.Edge.GetComponent<UISprite>().spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisItem.Equip);
                        this.Icon.GetComponent<UISprite>().spriteName =  EquipUIUtil.GetEquipSpriteName(thisItem.Equip);
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.Equip.Name;
                    }
                    break;

                case CommonRewardType.Fashion:
                    
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.fashion.FaName;
                        this.Icon.GetComponent<UISprite>().spriteName = EquipUIUtil.GetFashionSpriteName(thisItem.fashion);
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                    }
                    break;
                case CommonRewardType.FashionReward:
                    {
                        // FashionReward carries only a reward id. The fashion is looked up through
                        // FashionManager and then shown like a plain Fashion.
                        FashionInfo f = FashionManager.Instance.GetFashionByRewardId(thisItem.FashionReward.RewardId);
                        this.ItemLabel.GetComponent<UILabel>().text = f.FaName;
                        this.Icon.GetComponent<UISprite>().spriteName = EquipUIUtil.GetFashionSpriteName(f);
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                    }
                    break;
                case CommonRewardType.GeniusFrag:
                    {
                        // Fragments append the count to the name, while a whole Genius or Pet
                        // shows its name alone.
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.Genius.Name + "碎片" + "x" + thisItem.Value.ToString();
                        this.Icon.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(thisItem.Genius);
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                    }
                    break;

                case CommonRewardType.Genius:
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.Genius.Name;
                        this.Icon.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(thisItem.Genius);
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                    }
                    break;

                // Pet and PetFrag do not set Edge, so the frame stays as the prefab has it.
                case CommonRewardType.Pet:
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.pet.PetName;
                        this.Icon.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetIconName(thisItem.pet);
                    }
                    break;
                case CommonRewardType.PetFrag:
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.pet.PetName + "碎片" + "x" + thisItem.Value.ToString();
                        this.Icon.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetIconName(thisItem.pet);
                    }
                    break;
                case CommonRewardType.GuildGold:
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = "公会币" + "x" + thisItem.Value.ToString();
                        this.Icon.GetComponent<UISprite>().spriteName = "ding_5_15";
                        this.Edge.GetComponent<UISprite>().spriteName = "kuang_1";
                    }
                    break;


                // Jewels, like items and equipment, take their frame from a helper rather than a
                // fixed sprite.
                case CommonRewardType.Jewel:
                    {
                        this.ItemLabel.GetComponent<UILabel>().text = thisItem.jewel.Name;
                        this.Icon.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelSpriteName(thisItem.jewel);
                        this.Edge.GetComponent<UISprite>().spriteName = JewelUIUtil.GetJewelFrameName(thisItem.jewel);
                    }
                    break;

            }



        }
    }
}
