/*
 * Binds only the status object of a reply and ignores other keys.
 */
namespace wFirmaClient.Responses
{
    public class Responce
    {
        public Status status { get; set; }
    }


}
