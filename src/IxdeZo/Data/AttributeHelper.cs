using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class AttributeHelper
    {
        /// <summary>
        /// One attribute of the list, each with the same chance.
        /// </summary>
        public static FLAttri GetRandomAttri(List<FLAttri> attriList)
        {
            return attriList[UnityEngine.Random.Range(0, attriList.Count)];
        }
    }
}
