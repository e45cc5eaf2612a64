using System;
using KWKasiarz2;
using Xunit;

namespace Fiscal.Tests
{
    public class InnovaDF1Tests
    {
        const string Model = "KWKPluginInovaDF1.dll";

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
                k.AddTransactionLine("Rabat", 1, "", ' ', -12.00m, -12.00m, 0, 0);
                Assert.True(k.TransactionEnd(20m, 8m, 0, 0, 0, false, 2, ""), k.ErrorString);
                Assert.Contains("Kawa 2 szt x 5.00 = 10.00 A\nŚniadanie 1 szt x 30.00 = 30.00 B\nRABAT A -9.99\nRABAT B -2.01\n", d.Text);
                Assert.Contains("SUMA PLN 28.00\nGotowka 20.00\nKarta 8.00\n", d.Text);
                Assert.Equal(1, k.NrParagonu);
            }
        }

        [Fact]
        public void InvoiceCarriesBuyerAndLines()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(Model, false);
                Sale(k);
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
                k.Settings.Option.TrybTestowy = true;
                Sale(k);
                Assert.False(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""));
                k.Settings.Option.TrybTestowy = false;
                Assert.True(k.TransactionEnd(40m, 0, 0, 0, 0, false, 2, ""), k.ErrorString);
                string printed = d.Text;
                k.Settings.Option.TrybTestowy = true;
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
                k.AddTransactionLine("Kawa", 2, "szt", 'A', 5.00m, 10.00m, 0, 0);
                k.AddTransactionLine("Woda", 1, "szt", 'H', 3.00m, 3.00m, 0, 0);
                Assert.False(k.TransactionEnd(13m, 0, 0, 0, 0, false, 2, ""));
                Assert.StartsWith("18 -", k.ErrorString);
                Assert.Equal("PARAGON ANULOWANY\n\n", d.Text);
            }
        }
    }
}
