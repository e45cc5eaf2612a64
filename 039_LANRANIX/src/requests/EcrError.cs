/*
 * Defines a request that carries only its fixed message id and no parameters.
 */
namespace LANRANIX.requests
{
    public class EcrError : MessageFrame
    {
        public EcrError()
        {
            message_id = "2831010";
        }
    }
}
