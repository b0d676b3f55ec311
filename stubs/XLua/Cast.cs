// XLua runtime stand-in on KeraLua: the XLua.Cast namespace, whose types tell the translator which C# type to push a value as.
namespace XLua.Cast
{
    public class Any<T>
    {
    }
}
