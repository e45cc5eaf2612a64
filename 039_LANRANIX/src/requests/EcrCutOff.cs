/*
 * Defines a request that carries only its fixed message id and no parameters.
 */
namespace LANRANIX.requests
{
    public class EcrCutOff : MessageFrame
    {
        public EcrCutOff()
        {
            message_id = "2881111";
        }
    }
}
