// Stand-in for the NorveTo serial card encoder: not the device's firmware. It reads the
// encoder's frames on stdin and answers on stdout (socat joins both to a pty the plug-in opens
// as its serial port), keeping the card in the file named by its argument: the check-out line,
// then one line per door.
// Frames: STX, command, four-digit total length, fields split by FS, ETX, LRC (XOR of STX..ETX).
// A frame with a wrong length or LRC gets NAK; a good one gets ACK and a reply frame.
// '1' guest card: fields "<room>, $<check-out>, %<0 new | 1 update>; reply '1' with status 'P'.
// '2' read card; reply '3' with the card's "<room> and $<check-out> fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static class Program
{
    const char STX = (char)0x02, ETX = (char)0x03, FS = (char)0x1C, ACK = (char)0x06, NAK = (char)0x15;

    static void Main(string[] args)
    {
        string cardFile = args[0];
        Stream input = Console.OpenStandardInput(), output = Console.OpenStandardOutput();
        StringBuilder frame = null;
        int b;
        while ((b = input.ReadByte()) != -1)
        {
            char c = (char)b;
            if (frame == null)
            {
                if (c == STX)
                    frame = new StringBuilder().Append(c);
                continue;
            }
            frame.Append(c);
            if (c != ETX)
                continue;
            int lrc = input.ReadByte();
            string f = frame.ToString();
            frame = null;
            string reply = Answer(f, lrc, cardFile);
            byte[] bytes = reply.Select(ch => (byte)ch).ToArray();
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }
    }

    static char Lrc(string s)
    {
        return (char)s.Aggregate(0, (x, ch) => x ^ (byte)ch);
    }

    static string Frame(char command, string fields)
    {
        string f = STX.ToString() + command + (fields.Length + 8).ToString("D4") + fields + ETX;
        return f + Lrc(f);
    }

    static string Answer(string f, int lrc, string cardFile)
    {
        string length = f[1] == '2' ? f.Substring(f.Length - 5, 4) : f.Substring(2, 4);
        int declared;
        if (lrc != Lrc(f) || !int.TryParse(length, out declared) || declared != f.Length + 1)
            return NAK.ToString();
        string[] fields = f.Substring(6, f.Length - 7).Split(new[] { FS }, StringSplitOptions.RemoveEmptyEntries);
        if (f[1] == '1')
        {
            List<string> doors = fields.Where(x => x[0] == '"').Select(x => x.Substring(1)).ToList();
            string checkOut = fields.Where(x => x[0] == '$').Select(x => x.Substring(1)).FirstOrDefault();
            bool update = fields.Contains("%1");
            if (doors.Count == 0 || checkOut == null)
                return ACK + Frame('1', "E" + "Brak pokoju lub daty" + FS);
            if (update && !File.Exists(cardFile))
                return ACK + Frame('1', "E" + "Brak karty do aktualizacji" + FS);
            File.WriteAllLines(cardFile, new[] { checkOut }.Concat(doors));
            return ACK + Frame('1', "P" + "OK" + FS);
        }
        if (f[1] == '2')
        {
            if (!File.Exists(cardFile))
                return ACK + Frame('2', "E" + "Brak karty" + FS);
            string[] card = File.ReadAllLines(cardFile);
            return ACK + Frame('3', FS + string.Concat(card.Skip(1).Select(d => "\"" + d + FS)) + "$" + card[0] + FS);
        }
        return ACK + Frame(f[1], "E" + "Nieznane polecenie" + FS);
    }
}
