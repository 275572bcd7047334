/*
 * Declares the signature of UserChatControl's onSendClick event, which frmMainFrame handles.
 */
namespace cylatec
{
    public delegate void SendMessageEventHandler(object sender, MessageEventArgs e);
}
