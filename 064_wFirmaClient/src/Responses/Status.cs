/*
 * Holds the reply's status code string, such as "OK".
 */
namespace wFirmaClient.Responses
{
    public class Status
    {
        public string code { get; set; }   
    }

}
