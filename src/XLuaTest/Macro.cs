/*
 * Declares an enum and a one-byte struct, each tagged with a different LuaCallCSharp generation
 * flag.
 */
using UnityEngine;
using XLua;

namespace XLuaTest
{
    [LuaCallCSharp(GenFlag.No)]
	public enum MyEnum
	{
		E1,
		E2
	}
    
    [LuaCallCSharp(GenFlag.GCOptimize)]
    public struct Pedding
    {
        public byte c;
    }
}
