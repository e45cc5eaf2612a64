/*
 * Builds a display request whose parameters are the type padded to two digits, the message's digit
 * count padded to three, then the message itself.
 */
namespace LANRANIX.requests
{
    public class EcrDisplay : MessageFrame
    {
        public EcrDisplay(int type, int message)
        {
            message_id = "2821000";

            parameters.Add(type.ToString().PadLeft(2, '0'));
            parameters.Add(message.ToString().Length.ToString().PadLeft(3, '0'));
            parameters.Add(message.ToString());
        }
    }
}
