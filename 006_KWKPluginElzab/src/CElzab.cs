using System.Runtime.InteropServices;
using System.Text;

namespace KWKPluginElzab
{
    /// <summary>
    /// The Elzab plug-in's wrapper over the printer driver elzabdr.dll: the driver's functions
    /// the plug-in calls, each answering the driver's result code.
    /// </summary>
    public class CElzab
    {
        const string Driver = "elzabdr.dll";

        [DllImport(Driver)] public static extern int CommunicationInit(int port, int baud, int timeout);
        [DllImport(Driver)] public static extern int CommunicationEnd();
        [DllImport(Driver)] public static extern int ReceiptConditions();
        [DllImport(Driver)] public static extern unsafe int ReadVAT(int* count, int* a, int* b, int* c, int* d, int* e, int* f, int* g);
        [DllImport(Driver, EntryPoint = "pReadClock")] static extern int ReadClock(StringBuilder text);
        [DllImport(Driver)] public static extern int ChangeTime(int hour, int minute);
        [DllImport(Driver)] public static extern unsafe int ReceiptNumber(int* number);
        [DllImport(Driver)] public static extern int EraseLines();
        [DllImport(Driver)] public static extern int ErasePayments();
        [DllImport(Driver)] public static extern int ReceiptBegin();
        [DllImport(Driver)] public static extern int pReceiptItemEx(int kind, string name, int rate, int message, int quantity, int decimals, string unit, int price);
        [DllImport(Driver)] public static extern int pFillPayment(int slot, string name, int amount, int rest);
        [DllImport(Driver)] public static extern int ReceiptEnd(int discount);
        [DllImport(Driver)] public static extern int ReceiptCancel();
        [DllImport(Driver)] public static extern int DailyReport(int mode);
        [DllImport(Driver)] public static extern int PeriodReport(int mode, int year1, int month1, int day1, int year2, int month2, int day2);
        [DllImport(Driver)] public static extern int OpenDrawer(int drawer);

        /// <summary>
        /// The clock as "yy.MM.dd;HH:mm:ss;w"; the buffer is grown to hold it whatever the caller
        /// seeded it with.
        /// </summary>
        public static int pReadClock(StringBuilder text)
        {
            text.EnsureCapacity(32);
            return ReadClock(text);
        }
    }
}
