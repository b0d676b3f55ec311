/*
 * Base data for a jewel, plus the logic that places a clone of it in an equipment socket.
 * JewelComparer orders jewels by type, then effect type, then level, all descending. The
 * socket-based EquipJewel keeps JewelManager's EquipJewelDic, EquipedJewelList and
 * EquipedJewelRecords in step. The list-based overload only appends a clone.
 */
using System;
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data {

[Hotfix]
[LuaCallCSharp]
public class JewelBaseInfo {
    public class JewelComparer : IComparer<JewelBaseInfo> {

        public JewelComparer () {
            
        }
        /// <summary>
        /// Each key is negated to sort descending; for example, at equal type and effect, a level 3
        /// jewel sorts before a level 1 jewel.
        /// </summary>
        public int Compare (JewelBaseInfo x, JewelBaseInfo y) {
            int compareType = -x.ThisJewelType.CompareTo(y.ThisJewelType);
            if (compareType != 0) {
                return compareType;
            }
            var compareBig = -x.JewelEffectlType.CompareTo(y.JewelEffectlType);
            if (compareBig != 0) {
                return compareBig;
            }
            return -x.Level.CompareTo(y.Level);
        }
    }
    public int Id { get; protected set; }
    public int Level { get; protected set; }
    public float FinalValue { get; protected set; }
    public string Name { get; protected set; }
    protected string Describe;

    public string ShowDescribe {
        get { return Describe; }
    }

    public JewelEffectType JewelEffectlType { get; protected set; }

    public virtual JewelType ThisJewelType { get; protected set; }

    public virtual int JewelskillId { get; protected set; }

    public virtual int Price  { get; protected set; }

    public virtual int Power  { get; protected set; }

    public virtual void EquipJewel (EquipPos pos,int posId) {
        // Each equip stores a shallow MemberwiseClone, so the socket holds a separate object from
        // this definition.
        JewelBaseInfo nowJewelInfo = this.MemberwiseClone() as JewelBaseInfo;
        bool isInEquip = false;
        //已经有该位置数据
        if (Singleton<JewelManager>.Instance.EquipJewelDic.ContainsKey(pos)) {
            //如果宝石信息为空，
            if (Singleton<JewelManager>.Instance.EquipJewelDic[pos] == null) {
                // A new socket map for the position gets keys 1 up to the equipment's JewelNum,
                // all empty; for example, JewelNum 2 gives {1: null, 2: null}.
                int curJewelNum = User.Me.CurHero.EquipedList[pos].JewelNum;
                Dictionary<int, JewelBaseInfo> tempI = new Dictionary<int, JewelBaseInfo>();
                for (int i = 1; i <= curJewelNum; i++) {
                    tempI.Add(i , null);    
                }
                if (tempI.ContainsKey(posId)) {
                    tempI[posId] = nowJewelInfo;
                    isInEquip = true;
                } else {
                    // A posId outside the sockets is not equipped; the clone goes back to
                    // inventory through GainNewJewel.
                    Singleton<JewelManager>.Instance.GainNewJewel(nowJewelInfo , 1);
                }
                Singleton<JewelManager>.Instance.EquipJewelDic[pos] = tempI;
            } else {
                Dictionary<int, JewelBaseInfo> tempI = Singleton<JewelManager>.Instance.EquipJewelDic[pos];
                if (tempI.ContainsKey(posId)) {
                    if (tempI[posId] != null) {
                        // An occupied socket is emptied through UnEquipJewelHelper before the new
                        // clone replaces it.
                        Singleton<JewelManager>.Instance.UnEquipJewelHelper(pos,posId);
                    }
                    tempI[posId] = nowJewelInfo;
                    isInEquip = true;
                } else {
                    Singleton<JewelManager>.Instance.GainNewJewel(nowJewelInfo , 1);
                }
            }
        } else {
            int curJewelNum = User.Me.CurHero.EquipedList[pos].JewelNum;
            Dictionary<int, JewelBaseInfo> tempI = new Dictionary<int, JewelBaseInfo>();
            for (int i = 1; i <= curJewelNum; i++) {
                tempI.Add(i , null);    
            }
            if (tempI.ContainsKey(posId)) {
                tempI[posId] = nowJewelInfo;
                isInEquip = true;
            } else {
                Singleton<JewelManager>.Instance.GainNewJewel(nowJewelInfo , 1);
            }
            Singleton<JewelManager>.Instance.EquipJewelDic.Add(pos, tempI);
        }

        // Only a successful placement raises the per-Id equipped count and records the position,
        // socket and Id.
        if (isInEquip) {
            if (Singleton<JewelManager>.Instance.EquipedJewelList.ContainsKey(nowJewelInfo.Id)) {
                Singleton<JewelManager>.Instance.EquipedJewelList[nowJewelInfo.Id] ++;
            } else {
                Singleton<JewelManager>.Instance.EquipedJewelList.Add(nowJewelInfo.Id , 1);
            }
            Singleton<JewelManager>.Instance.EquipedJewelRecords.Add(new EquipedJewelClass(pos,posId,Id));
        }
    }

    /// <summary>
    /// Appends a clone to the given list without touching any JewelManager state; InvadeHeroInfo
    /// builds its jewel list this way.
    /// </summary>
    public virtual void EquipJewel (List<JewelBaseInfo> theList) {
        JewelBaseInfo nowJewelInfo = this.MemberwiseClone() as JewelBaseInfo;
        theList.Add(nowJewelInfo);
    }
}
}
