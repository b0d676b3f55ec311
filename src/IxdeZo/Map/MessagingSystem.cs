using System.Collections.Generic;
using com.alriro.lib.core;

namespace IxdeZo.Map
{
    /// <summary>
    /// Queues the map's messages, so that they are handled outside the physics callbacks that
    /// raise them.
    /// </summary>
    public class MessagingSystem : com.alriro.lib.core.Singleton<MessagingSystem>
    {
        public Queue<BaseMessage> Messages = new Queue<BaseMessage>();

        public void QueueMessage(BaseMessage message)
        {
            Messages.Enqueue(message);
        }
    }
}
