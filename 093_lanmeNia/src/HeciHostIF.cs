namespace lanmeNia
{
    /// <summary>
    /// Host interface to the firmware over HECI: each message type converts itself to and from
    /// the bytes sent to and received from a firmware client.
    /// </summary>
    public static partial class HeciHostIF
    {
        public interface IMessage
        {
            void SetMessage(byte[] message, uint startIndex);

            byte[] GetMessage();

            uint GetMessageLength();
        }
    }
}
