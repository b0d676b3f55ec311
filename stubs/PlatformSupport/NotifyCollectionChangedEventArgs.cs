// Stand-in for the PlatformSupport back-port of System.Collections.Specialized: the event-argument type that the
// fragment in src/PlatformSupport names. Nothing in the game creates or reads it, so it holds no members.
namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : System.EventArgs
    {
    }
}
