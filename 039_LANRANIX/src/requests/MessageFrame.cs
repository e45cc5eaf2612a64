/*
 * Builds a pipe-delimited frame from message_id and parameters, optionally wrapped in STX/ETX with
 * an XOR checksum kept in LRC.
 */
using System.Collections.Generic;
using System.Text;

namespace LANRANIX.requests {
  public abstract class MessageFrame {
    private char stx = '\x02';
    private char etx = '\x03';
    private char sep = '|';

    public string message_id = "";

    public List<string> parameters = new List<string>();

    public byte LRC;

    protected MessageFrame() {
    }

    public string GetMessage(bool? logging = true) {
      string message = this.sep + this.message_id + this.sep;

      foreach (string parameter in this.parameters) {
        message += parameter + this.sep;
      }

      if (logging.Value) {

        message += this.etx;
        // LRC covers the frame through ETX but not STX; for id "A" with no parameters it is
        // 0x7C^0x41^0x7C^0x03 = 0x42.
        this.CalculateLRC(message);

        message = this.stx + message;
      }

      return message;
    }

    public void CalculateLRC(string toEncode) {
      byte[] bytes = Encoding.ASCII.GetBytes(toEncode);

      // Reset first, since the field itself accumulates the XOR.
      this.LRC = 0;
      for (int i = 0; i < bytes.Length; i++) {
        this.LRC ^= bytes[i];
      }
    }
  }
}
