namespace DalroTia.Interfaces
{
    /// <summary>
    /// Opens a WhatsApp conversation with the given text and phone number.
    /// </summary>
    public interface ISentMessage
    {
        void SendWhatsappMsg(string message, string phoneNumber);
    }
}
