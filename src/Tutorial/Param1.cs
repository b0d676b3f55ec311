/*
 * Plain value type holding an int and a string; assignment copies both fields.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    public struct Param1
    {
        public int x;
        public string y;
    }
}
