/*
 * Saved genius state; loading reads ID, CurLevel and IsEquiped.
 */
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class GeniusSaveData
    {
        public int ID;
        public int CurLevel;
        public bool IsUnlocked;
        public bool IsEquiped;
    }
}
