/*
 * Drives fiscal-printer plug-ins end to end through Kasiarz against a Device, whose Text holds
 * everything the printer was sent to print; each test class targets the plug-in named in its Model
 * constant. A test opens a Device, takes a Kasiarz for the model, adds sale lines with
 * AddTransactionLine and closes them with TransactionEnd or TransactionEndF, then checks the
 * result, ErrorString and the printed text. Daily reports go through DaportDobowy on a Kasiarz,
 * while monthly reports call the plug-in class directly over Device.Port. Some tests take a second
 * Kasiarz from the same Device for a later receipt or report.
 */
using System;
using KWKasiarz2;
using Xunit;

namespace Fiscal.Tests
{
    public class InnovaDF1Tests
    {
        const string Model = "KWKPluginInovaDF1.dll";

        /// <summary>
        /// Three lines on two rates, 40.00 in all: two identical 5.00 lines on rate A, which the
        /// first test expects printed as one line of quantity 2, and 30.00 on rate B.
        /// </summary>
        static void Sale(Kasiarz k)
        {
            k.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
            k.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
            k.AddTransactionLine("Śniadanie", 1, "szt", 'B', 30.00m, 30.00m, 0, 0);
        }

        [Fact]
        public void ReceiptMergesLinesSpreadsDiscountOverRatesAndTakesTwoPayments()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                // A discount is a line with a negative price and a blank rate, so the printer has
                // to place it on the rates sold. 40.00 − 12.00 leaves 28.00, paid as 20 in the
                // first payment argument (printed as cash) and 8 in the second (printed as card).
                k.AddTransactionLine("Rabat", 1, "", ' ', -12.00m, -12.00m, 0, 0);
                Assert.True(k.TransactionEnd(20m, 8m, 0, 0, 0, false, 2, ""), k.ErrorString);
                // The expected split takes the discount from rate A down to 0.01 and puts the rest
                // on B: 10.00 − 9.99 leaves 0.01 on A, and 12.00 − 9.99 = 2.01 comes off B.
                Assert.Contains("Kawa 2 szt x 5.00 = 10.00 A\nŚniadanie 1 szt x 30.00 = 30.00 B\nRABAT A -9.99\nRABAT B -2.01\n", d.Text);
                Assert.Contains("SUMA PLN 28.00\nGotowka 20.00\nKarta 8.00\n", d.Text);
                // The first receipt on a fresh Device is expected to be number 1.
                Assert.Equal(1, k.NrParagonu);
            }
        }

        [Fact]
        public void DiscountSkipsARateWithNoSalesAndADiscountOnOneRateLowersTheTotal()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model);
                k.AddTransactionLine("Śniadanie", 1, "szt", 'B', 30.00m, 30.00m, 0, 0);
                k.AddTransactionLine("Rabat", 1, "", ' ', -12.00m, -12.00m, 0, 0);
                // With sales on rate B only, the whole 12.00 discount goes on B, and 30 − 12 = 18
                // is paid in cash.
                Assert.True(k.TransactionEnd(18m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                Assert.Contains("Śniadanie 1 szt x 30.00 = 30.00 B\nRABAT B -12.00\n", d.Text);
                Assert.Contains("SUMA PLN 18.00\nGotowka 18.00\n", d.Text);
                // A second Kasiarz from the same Device prints the next receipt.
                k = d.Kasiarz(Model);
                Sale(k);
                // A discount line that names rate A stays on that rate, so the 40.00 sale falls to
                // 35.00 with a single RABAT A line.
                k.AddTransactionLine("Rabat", 1, "", 'A', -5.00m, -5.00m, 0, 0);
                Assert.True(k.TransactionEnd(35m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                Assert.Contains("RABAT A -5.00\n", d.Text);
                Assert.Contains("SUMA PLN 35.00\nGotowka 35.00\n", d.Text);
            }
        }

        [Fact]
        public void InvoiceCarriesBuyerAndLines()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                // TransactionEndF takes the invoice number and the buyer's fields before the
                // payments. The printout puts the number in the header and joins the buyer fields
                // into one line.
                Assert.True(k.TransactionEndF("FV 7/2026", "Hotel Sp. z o.o.", "ul. Polna 1", "Gdańsk", "5260001246", DateTime.Today, false, 40m, 0, 0, false, 2), k.ErrorString);
                Assert.Contains("FAKTURA VAT nr FV 7/2026\n", d.Text);
                Assert.Contains("Nabywca: Hotel Sp. z o.o. ul. Polna 1 Gdańsk NIP 5260001246\n", d.Text);
                Assert.Contains("SUMA PLN 40.00\n", d.Text);
            }
        }

        [Fact]
        public void DrawerOpensWithTheReceipt()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                // The only change from a plain receipt is the true argument. The printout is then
                // expected to start with two drawer-open lines before the receipt header.
                Assert.True(k.TransactionEnd(40m, 0, 0, 0, 0, true, 2, ""), k.ErrorString);
                Assert.StartsWith("SZUFLADA OTWARTA\nSZUFLADA OTWARTA\nPARAGON FISKALNY nr 1\n", d.Text);
            }
        }

        [Fact]
        public void DailyReportSumsTheDayAfterTheClockCheck()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                Assert.True(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                // The daily report follows one 40.00 receipt. Each SPRZEDAZ line carries the rate
                // letter, the rate's percentage (23.00 for A, 8.00 for B, as the PTU lines show
                // elsewhere) and the day's sales on it: A 10.00, B 30.00.
                Assert.True(k.DaportDobowy(true));
                Assert.Contains("RAPORT DOBOWY nr 1\n", d.Text);
                Assert.Contains("SPRZEDAZ A 23.00 10.00\nSPRZEDAZ B 8.00 30.00\nLICZBA PARAGONOW 1\nSUMA 40.00\n", d.Text);
            }
        }

        [Fact]
        public void TestModePrintsNothingAndNeedsAReceiptNumber()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model);
                // With TrybTestowy set before any real receipt has been printed, the close is
                // expected to fail.
                k.Settings.Option.TrybTestowy = true;
                Sale(k);
                Assert.False(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""));
                k.Settings.Option.TrybTestowy = false;
                Assert.True(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                string printed = d.Text;
                k.Settings.Option.TrybTestowy = true;
                // After one real receipt, a close in test mode succeeds, but the printed text must
                // stay exactly as it was.
                Assert.True(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""));
                Assert.Equal(printed, d.Text);
            }
        }

        [Fact]
        public void PrinterRefusalCancelsTheReceipt()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model);
                // With a line on rate H, the close is expected to fail. ErrorString starts with
                // "18 -", and the printout holds only the cancelled-receipt line and a blank line.
                k.AddTransactionLine("Kawa", 2, "szt", 'A', 5.00m, 10.00m, 0, 0);
                k.AddTransactionLine("Woda", 1, "szt", 'H', 3.00m, 3.00m, 0, 0);
                Assert.False(k.TransactionEnd(13m, 0, 0, 0, 0, false, 2, ""));
                Assert.StartsWith("18 -", k.ErrorString);
                Assert.Equal("PARAGON ANULOWANY\n\n", d.Text);
            }
        }

        [Fact]
        public void MonthlyReportsSendTillThenCashier()
        {
            using (Device d = new Device("df1"))
            {
                // The monthly reports call the plug-in class itself, with ShowErrorDialogBox off.
                // Its port is opened on the Device's port at 9600 baud, 8 data bits, no parity,
                // one stop bit and no handshake.
                var p = new KWKPluginInovaDF1.PlugIn { ShowErrorDialogBox = false };
                Assert.True(p.PortOpen(d.Port, 9600, 8, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One, System.IO.Ports.Handshake.None));
                Assert.True(p.RaportMiesieczny(new DateTime(2026, 12, 5), "Jan", "001"));
                Assert.True(p.RaportMiesieczny2(new DateTime(2026, 11, 5), "Jan", "001"));
                p.PortClose();
                // Each report covers the month of the given day. The expected command carries the
                // two-digit year and month, day 1 and the month's last day (31 for the first call,
                // 30 for the second), then the third and second arguments in that order. The final
                // field is checked as given: 6 for RaportMiesieczny and 7 for RaportMiesieczny2.
                Assert.Contains("RAPORT #o 26;12;1;26;12;31;6 001 Jan", d.Text);
                Assert.Contains("RAPORT #o 26;11;1;26;11;30;7 001 Jan", d.Text);
            }
        }
    }
}

namespace Fiscal.Tests
{
    public class ThermalTests
    {
        const string Model = "KWKPluginThermal.dll";

        /// <summary>
        /// A weighed line of 1.2345 kg at 3.10, with its value given as 3.83 (3.10 × 1.2345 =
        /// 3.82695 rounded), plus 30.00 on B: 33.83 in all.
        /// </summary>
        static void Sale(Kasiarz k)
        {
            k.AddTransactionLine("Ser", 1.2345, "kg", 'A', 3.10m, 3.83m, 0, 0);
            k.AddTransactionLine("Śniadanie", 1, "szt", 'B', 30.00m, 30.00m, 0, 0);
        }

        [Fact]
        public void ReceiptRoundsQuantityAndTakesTwoPayments()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                // The last argument is 3 in this class, and quantities are expected with three
                // decimals: 1.2345 prints as 1.235 and 1 as 1.000. The second payment prints as
                // "Inna forma", not "Karta" as in the first class.
                Assert.True(k.TransactionEnd(25m, 8.83m, 0, 0, 0, false, 3, ""), k.ErrorString);
                Assert.Contains("Ser 1.235 kg x 3.10 = 3.83 A\nŚniadanie 1.000 szt x 30.00 = 30.00 B\n", d.Text);
                Assert.Contains("SUMA PLN 33.83\nGotowka 25.00\nInna forma 8.83\nKONIEC PARAGONU\n", d.Text);
            }
        }

        [Fact]
        public void ReceiptWithADiscountIsCancelled()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                k.AddTransactionLine("Rabat", 1, "", ' ', -3.83m, -3.83m, 0, 0);
                // In this class any receipt with a discount line is expected to fail, leaving only
                // the cancellation output.
                Assert.False(k.TransactionEnd(30m, 0, 0, 0, 0, false, 3, ""));
                Assert.Equal("PARAGON ANULOWANY\n\n", d.Text);
            }
        }

        [Fact]
        public void InvoiceIsRefused()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                // An invoice close fails here, and not even a header may reach the printer.
                Assert.False(k.TransactionEndF("FV 8/2026", "Hotel", "", "", "5260001246", DateTime.Today, false, 33.83m, 0, 0, false, 3));
                Assert.Equal("", d.Text);
            }
        }

        [Fact]
        public void DrawerOpensWithTheReceipt()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                Assert.True(k.TransactionEnd(33.83m, 0, 0, 0, 0, true, 3, ""), k.ErrorString);
                Assert.StartsWith("SZUFLADA OTWARTA\nSZUFLADA OTWARTA\nPARAGON FISKALNY nr 1\n", d.Text);
                Assert.Contains("SUMA PLN 33.83\nGotowka 33.83\n", d.Text);
            }
        }

        [Fact]
        public void DailyReportSumsTheDay()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                Assert.True(k.TransactionEnd(33.83m, 0, 0, 0, 0, false, 3, ""), k.ErrorString);
                Assert.True(k.DaportDobowy(true));
                Assert.Contains("RAPORT DOBOWY nr 1\n", d.Text);
                // Same report layout as the first class, with the weighed line's 3.83 on A.
                Assert.Contains("SPRZEDAZ A 23.00 3.83\nSPRZEDAZ B 8.00 30.00\nLICZBA PARAGONOW 1\nSUMA 33.83\n", d.Text);
            }
        }

        [Fact]
        public void MonthlyReportSendsTillThenCashier()
        {
            using (Device d = new Device("thermal"))
            {
                // Only RaportMiesieczny is checked on this plug-in, with the same command layout
                // as above.
                var p = new KWKPluginThermal.CThermal { ShowErrorDialogBox = false };
                Assert.True(p.PortOpen(d.Port, 9600, 8, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One, System.IO.Ports.Handshake.None));
                Assert.True(p.RaportMiesieczny(new DateTime(2026, 12, 5), "Jan", "001"));
                p.PortClose();
                Assert.Contains("RAPORT #o 26;12;1;26;12;31;6 001 Jan", d.Text);
            }
        }

        [Fact]
        public void TestModePrintsNothing()
        {
            using (Device d = new Device("thermal"))
            {
                Kasiarz k = d.Kasiarz(Model);
                k.Settings.Option.TrybTestowy = true;
                Sale(k);
                // Unlike the first class, test mode succeeds here even on the first receipt, and
                // prints nothing.
                Assert.True(k.TransactionEnd(33.83m, 0, 0, 0, 0, false, 3, ""));
                Assert.Equal("", d.Text);
            }
        }
    }
}

namespace Fiscal.Tests
{
    public class InnovaActiveXTests
    {
        const string Model = "JaldeDex.dll";

        static void Sale(Kasiarz k)
        {
            k.AddTransactionLine("Kawa", 2, "szt", 'A', 5.00m, 10.00m, 0, 0);
            k.AddTransactionLine("Nocleg", 1, "doba", 'B', 180.00m, 180.00m, 0, 0);
        }

        [Fact]
        public void ReceiptTakesCashAndCardAndGivesChange()
        {
            using (Device d = new Device("innovax"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                // 50 in cash plus 150 by card is 200 against 190, so 10.00 change is printed after
                // both payments. Quantities print here without their unit.
                Assert.True(k.TransactionEnd(50m, 150m, 0, 0, 0, false, 2, ""), k.ErrorString);
                Assert.Contains("Kawa 2 x 5.00 = 10.00 A\nNocleg 1 x 180.00 = 180.00 B\n", d.Text);
                Assert.Contains("SUMA PLN 190.00\nGotowka 50.00\nKarta 150.00\nReszta 10.00\nKONIEC PARAGONU\n", d.Text);
            }
        }

        [Fact]
        public void DrawerOpensWithTheReceipt()
        {
            using (Device d = new Device("innovax"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                Assert.True(k.TransactionEnd(190m, 0, 0, 0, 0, true, 2, ""), k.ErrorString);
                Assert.StartsWith("SZUFLADA OTWARTA\nSZUFLADA OTWARTA\nPARAGON FISKALNY nr 1\n", d.Text);
            }
        }

        [Fact]
        public void ReceiptWithDiscountTakesItOffTheRates()
        {
            using (Device d = new Device("innovax"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                k.AddTransactionLine("Rabat", 1, "", ' ', -20.00m, -20.00m, 0, 0);
                Assert.True(k.TransactionEnd(50m, 150m, 0, 0, 0, false, 2, ""), k.ErrorString);
                // The discount is split as before: 10.00 − 9.99 leaves 0.01 taxable on A, and
                // 20.00 − 9.99 = 10.01 comes off B, giving 180.00 − 10.01 = 169.99. The 170.00
                // total against 200 paid gives 30.00 change.
                Assert.Contains("RABAT A -9.99\nRABAT B -10.01\nSPRZEDAZ OPODATK. A 0.01  PTU 23.00%\nSPRZEDAZ OPODATK. B 169.99  PTU 8.00%\nSUMA PLN 170.00\nGotowka 50.00\nKarta 150.00\nReszta 30.00\n", d.Text);
            }
        }

        [Fact]
        public void DailyReportSumsTheDayWhileAnotherPrinterPrints()
        {
            // Two Devices of the same kind are open at once. The 5.00 receipt on the second must
            // not reach the first one's daily report, which still sums to 190.00 under today's
            // date.
            using (Device d = new Device("innovax"))
            using (Device other = new Device("innovax"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                Assert.True(k.TransactionEnd(190m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                Kasiarz o = other.Kasiarz(Model);
                o.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
                Assert.True(o.TransactionEnd(5m, 0, 0, 0, 0, false, 2, ""), o.ErrorString);
                Assert.True(d.Kasiarz(Model).DaportDobowy(true));
                Assert.Contains("RAPORT DOBOWY nr 1\n" + DateTime.Today.ToString("yyyy-MM-dd") + "\nSPRZEDAZ A 23.00 10.00\nSPRZEDAZ B 8.00 180.00\nSUMA 190.00\n", d.Text);
            }
        }
    }

    public class ElzabTests
    {
        const string Model = "KWKPluginElzab.dll";

        static void Sale(Kasiarz k)
        {
            k.AddTransactionLine("Kawa", 2, "szt", 'A', 5.00m, 10.00m, 0, 0);
            k.AddTransactionLine("Nocleg", 1, "doba", 'B', 180.00m, 180.00m, 0, 0);
        }

        [Fact]
        public void ReceiptWithDiscountTakesCardAndCashOnThePortsNumber()
        {
            using (Device d = new Device("elzab"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                k.AddTransactionLine("Rabat", 1, "", ' ', -20.00m, -20.00m, 0, 0);
                // Same sale, discount and payments as the discount test above, with the same A
                // −9.99 and B −10.01 split and 30.00 change. Here the card line is expected before
                // the cash line.
                Assert.True(k.TransactionEnd(50m, 150m, 0, 0, 0, false, 2, ""), k.ErrorString);
                Assert.Contains("PARAGON FISKALNY nr 1\n", d.Text);
                Assert.Contains("Kawa 2.00 szt x 5.00 = 10.00 A\nNocleg 1.00 doba x 180.00 = 180.00 B\nRabat A -9.99\nRabat B -10.01\n", d.Text);
                Assert.Contains("SUMA PLN 170.00\nKarta 150.00\nGotówka 50.00\nReszta 30.00\nKONIEC PARAGONU\n", d.Text);
                Assert.Equal(1, k.NrParagonu);
            }
        }

        [Fact]
        public void InvoicePrintsThroughTheReceiptCalls()
        {
            using (Device d = new Device("elzab"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                // The invoice close is expected to print an ordinary receipt ending, with the
                // whole 190.00 as cash; no invoice header is checked.
                Assert.True(k.TransactionEndF("FV 9/2026", "Hotel", "", "", "5260001246", DateTime.Today, false, 190m, 0, 0, false, 2), k.ErrorString);
                Assert.Contains("SUMA PLN 190.00\nGotówka 190.00\nKONIEC PARAGONU\n", d.Text);
            }
        }

        [Fact]
        public void DrawerOpensWithTheReceipt()
        {
            using (Device d = new Device("elzab"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
                Assert.True(k.TransactionEnd(190m, 0, 0, 0, 0, true, 2, ""), k.ErrorString);
                Assert.StartsWith("SZUFLADA OTWARTA\nSZUFLADA OTWARTA\nPARAGON FISKALNY nr 1\n", d.Text);
            }
        }

        [Fact]
        public void DailyReportCoversTheDayWhileAnotherPrinterPrints()
        {
            using (Device d = new Device("elzab"))
            using (Device other = new Device("elzab"))
            {
                Kasiarz k = d.Kasiarz(Model);
                Sale(k);
                Assert.True(k.TransactionEnd(190m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                Kasiarz o = other.Kasiarz(Model);
                o.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
                Assert.True(o.TransactionEnd(5m, 0, 0, 0, 0, false, 2, ""), o.ErrorString);
                Assert.True(d.Kasiarz(Model).DaportDobowy(true));
                string day = DateTime.Today.ToString("yyyy-MM-dd");
                // Here the daily report prints as a periodic report from today to today. Its sales
                // lines carry no rate percentage, and the other Device's 5.00 is left out.
                Assert.Contains("RAPORT OKRESOWY " + day + " - " + day + "\n", d.Text);
                Assert.Contains("SPRZEDAZ A 10.00\nSPRZEDAZ B 180.00\nSUMA 190.00\n", d.Text);
            }
        }
    }
}

namespace Fiscal.Tests
{
    public class BrokerTests
    {
        [Fact]
        public void ModelWithoutAPlugInLeavesThePrinterUnconfigured()
        {
            using (Device d = new Device("innovax"))
            {
                // With KWKasiarz2.dll as the model, the close fails, Drukarka stays null and
                // ErrorInt is −1 with the not-configured message.
                Kasiarz k = d.Kasiarz("KWKasiarz2.dll");
                k.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
                Assert.False(k.TransactionEnd(5m, 0, 0, 0, 0, false, 2, ""));
                Assert.Null(k.Drukarka);
                Assert.Equal(-1, k.ErrorInt);
                Assert.Equal("Druk. fisk. nie skonfigurowana", k.ErrorString);
            }
        }
    }
}
