/*
 * Payload for the goods add and delete endpoints: a goods list of wrappers, each serialising one
 * Good under a "good" key.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace wFirmaClient.Requests
{
    public class AddGoodsRequest : Request
    {
        public List<GoodWraper> goods { get; set; }

        public AddGoodsRequest()
        {
            // Starts empty. Callers append wrappers before ToJson.
            goods = new List<GoodWraper>();
        }
    }

    public class GoodWraper
    {
        public Good good { get; set; }
    }


    public class Good
    {
        /// <summary>
        /// An internal field, so Json.NET's default serialisation leaves id out of the payload.
        /// </summary>
        internal object id;
        public string name { get; set; }
        public string unit { get; set; }
        public string count { get; set; }
        public string netto { get; set; }
        public string brutto { get; set; }
        public string vat { get; set; }

    }

}
