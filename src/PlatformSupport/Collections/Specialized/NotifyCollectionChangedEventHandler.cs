/*
 * Handler shape for CollectionChanged: the sender plus a NotifyCollectionChangedEventArgs value.
 */
namespace PlatformSupport.Collections.Specialized
{
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
