using UnityEngine;
using XLua;
using System;

namespace XLuaTest
{
//Example for c# call lua.
	[CSharpCallLua]
	public delegate void ArrayAccess(Array arr);

	/// <summary>
	/// Lua table exposed to C# through this interface.
	/// </summary>
	[CSharpCallLua]
	public interface IExchanger
	{
		/// <summary>
		/// Receives a System.Array, so element types are resolved at runtime.
		/// </summary>
		void exchange(Array arr);
	}
}
