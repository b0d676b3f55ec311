using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// 服务器信息数据结构
    /// </summary>
    public class DistrictData
    {
        /// <summary>
        /// 服务器ID
        /// </summary>
        public int DisId;

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string DisName;

        /// <summary>
        /// 状态
        /// </summary>
        public DistrictState DisState;

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string DisUrl;



    }
}
