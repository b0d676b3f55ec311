/*
 * Power-rank chest built entirely by its base class from one activity row; it only adds a fixed
 * source label.
 */
using IxdeZo.Data;
using LitJson;
using FensaVel;
using UnityEngine;


namespace IxdeZo.Data
{
    public class RankChestInfo : BaseActivityInfo
    {
        public RankChestInfo(EDActivityData data) : base(data)
        {

        }

        public override string ActivitySource
        {
            get { return "战力排行榜宝箱"; }
        }
    }
}
