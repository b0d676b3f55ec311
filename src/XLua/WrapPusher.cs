// Stands in for xLua's generated WrapPusher: the typed pushers the generated bridges call (XLua runtime stand-in on KeraLua).
namespace XLua
{
    public partial class ObjectTranslator
    {
        public void PushDecimal(System.IntPtr L, decimal val)
        {
            PushAny(L, val);
        }

        public void PushUnityEngineVector3(System.IntPtr L, UnityEngine.Vector3 val)
        {
            PushAny(L, val);
        }

        public void PushXLuaTestMyStruct(System.IntPtr L, XLuaTest.MyStruct val)
        {
            PushAny(L, val);
        }

        public void PushXLuaTestMyEnum(System.IntPtr L, XLuaTest.MyEnum val)
        {
            PushAny(L, val);
        }

        public void PushIxdeZoDataJewelType(System.IntPtr L, IxdeZo.Data.JewelType val)
        {
            PushAny(L, val);
        }

        public void PushIxdeZoDataJewelEffectType(System.IntPtr L, IxdeZo.Data.JewelEffectType val)
        {
            PushAny(L, val);
        }
    }
}
