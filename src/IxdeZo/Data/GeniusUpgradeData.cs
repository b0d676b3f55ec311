/*
 * Fragment cost per quality and level; the row count per quality sets max level.
 */
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class GeniusUpgradeData
    {
        public int Level;
        public int Quality;
        public int FragNeed;
    }
}
