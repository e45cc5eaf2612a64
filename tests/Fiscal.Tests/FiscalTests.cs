using System;
using KWKasiarz2;
using Xunit;

namespace Fiscal.Tests
{
    public class InnovaDF1Tests
    {
        [Fact]
        public void ReceiptWithDiscountAndTwoPayments()
        {
            using (Device d = new Device("df1"))
            {
                Kasiarz k = d.Kasiarz(11, "KWKPluginInovaDF1.dll", true);
                k.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
                k.AddTransactionLine("Kawa", 1, "szt", 'A', 5.00m, 5.00m, 0, 0);
                k.AddTransactionLine("Śniadanie", 1, "szt", 'B', 30.00m, 30.00m, 0, 0);
                k.AddTransactionLine("Rabat", 1, "", ' ', -12.00m, -12.00m, 0, 0);
                bool ok = k.TransactionEnd(20m, 8m, 0, 0, 12m, false, 2, "");
                Assert.True(ok, k.ErrorString);
                Assert.Equal("x", d.Text);
            }
        }
    }
}
