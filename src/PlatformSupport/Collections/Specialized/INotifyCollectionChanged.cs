/*
 * Lets a type expose a CollectionChanged event that NotifyCollectionChangedEventHandler delegates
 * subscribe to.
 */
namespace PlatformSupport.Collections.Specialized
{
	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}
