namespace com.alriro.lib.core
{
    /// <summary>
    /// Base of the messages that are queued and handed to MessageHandlerDelegate handlers.
    /// </summary>
    public class BaseMessage
    {
    }
}
