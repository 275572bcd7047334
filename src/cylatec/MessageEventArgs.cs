/*
 * Carries a sent chat body and its local send time to onSendClick handlers.
 */
namespace cylatec
{
    public class MessageEventArgs
    {
        public string MessageBody;
        public string SendTime;

        public MessageEventArgs()
        {
        }
    }
}
