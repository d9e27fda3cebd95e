using System.Net;

namespace DalroTia.RestClients
{
    /// <summary>
    /// Reply of one REST call: the HTTP status, and in MyObject the body deserialised to the type
    /// the caller expects when the status is OK, otherwise the server's message.
    /// </summary>
    public class ResponseMessageObject
    {
        public HttpStatusCode StatusCode { get; set; }
        public object MyObject { get; set; }
    }
}
