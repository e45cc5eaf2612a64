/*
 * Serialises the runtime type of this object, so each subclass's properties are included.
 */
using Newtonsoft.Json;

namespace wFirmaClient.Requests
{
    public class Request
    {
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
