/*
 * Serializable pair of a genius ID and a count; the parameterless constructor leaves both at zero.
 */
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class ChestGenuisInfo
    {
        public int GeniusID;
        public int Num;


        public ChestGenuisInfo(int id, int num)
        {
            GeniusID = id;
            Num = num;
        }

        public ChestGenuisInfo()
        {

        }
    }
}
