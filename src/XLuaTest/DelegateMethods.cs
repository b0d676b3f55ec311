/*
 * Declares single-argument delegates whose parameter and return type match, covering int, Vector3,
 * a custom struct, an enum and decimal.
 */
using UnityEngine;
using XLua;

namespace XLuaTest
{
//Example for c# call lua.
	[CSharpCallLua]
	public delegate int IntParam(int p);

	[CSharpCallLua]
	public delegate Vector3 Vector3Param(Vector3 p);

	[CSharpCallLua]
	public delegate MyStruct CustomValueTypeParam(MyStruct p);

	[CSharpCallLua]
	public delegate MyEnum EnumParam(MyEnum p);

	[CSharpCallLua]
	public delegate decimal DecimalParam(decimal p);
}
