using System;

namespace iSCTResource
{
    /// <summary>
    /// Send returns whether the message went out. A null canSend means always send.
    /// </summary>
    public interface IEmailClient<T>
    {
        /// <summary>
        /// To send email
        /// </summary>
        /// <param name="message">Email message to send</param>
        /// <param name="canSend">Delegate function for method to determine a message is send able</param>
        bool Send(T message, Predicate<T> canSend);
    }
}
