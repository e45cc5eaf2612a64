/*
 * Builds a request with a fixed message id, a leading "0" parameter and four empty parameters.
 */
namespace LANRANIX.requests
{
    public class EcrHello : MessageFrame
    {
        public EcrHello() 
        {
            message_id = "2841011";

            parameters.Add("0");
            parameters.Add("");
            parameters.Add("");
            parameters.Add("");
            parameters.Add("");
        }
    }
}
