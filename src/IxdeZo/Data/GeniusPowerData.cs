/*
 * Table row giving the fight power that each genius level adds for one quality.
 */
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class GeniusPowerData
    {
        public int QualityLevel;
        public int Value;
    }
}
