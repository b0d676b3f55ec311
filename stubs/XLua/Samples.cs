// XLua runtime stand-in on KeraLua: the types of xLua's samples that the generated bridges and hotfix delegates name.
public class InvokeLua
{
    public interface ICalc
    {
    }
}

public class CSCallLua
{
    public class DClass
    {
    }
}

public class HotfixCalc
{
}

public struct StructTest
{
}

namespace XLuaTest
{
    public struct MyStruct
    {
    }
}
