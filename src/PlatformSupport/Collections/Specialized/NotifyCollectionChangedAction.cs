/*
 * Kinds of collection change; Add is zero and Reset four, set by declaration order.
 */
namespace PlatformSupport.Collections.Specialized
{
	public enum NotifyCollectionChangedAction
	{
		Add,
		Remove,
		Replace,
		Move,
		Reset
	}
}
