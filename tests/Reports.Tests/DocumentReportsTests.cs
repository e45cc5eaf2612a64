/*
 * Checks the cancelled sales report and the two documents summaries against rows inserted straight
 * into Klienci and dok_dokument. The cancelled sales test uses ReservationReportsTests.Day and
 * Print and compares the section that starts at "[SalesCanceled]". Documents seeds a new hotel
 * with receipts and invoices that both summary tests share. One of those tests prints the full
 * summary; the other runs the selected-documents report through Dialogs.Run, which answers the
 * period dialog and hands the preview window to a callback that keeps its PreparedText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CKWSQL;
using Xunit;

namespace Reports.Tests
{
    /// <summary>The cancelled sales (052) and documents summary reports (054, 055).</summary>
    public class DocumentReportsTests
    {
        [Fact]
        public void CancelledSalesOfThePeriodWithTheirCustomerAndVat()
        {
            CAbstractDataBase context = Db.Connect();
            DateTime day = ReservationReportsTests.Day();
            // K/1 has the customer and falls on the day; P/1 is type 1 rather than 101; K/2 has no
            // customer, so its Customer and NIP cells are expected empty; K/3 lies three days on.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO Klienci (Nazwisko, NIP) VALUES ('Zieliński', '525-00-11'); SET @client = LAST_INSERT_ID();
                INSERT INTO dok_dokument (dok_typ, dok_nrpelny, dok_klient_id, dok_datasprz, dok_wnetto, dok_wbrutto1, dok_wbrutto2) VALUES
                    (101, 'K/1', @client, '{0:yyyy-MM-dd} 09:00', 100, 100, 23), (1, 'P/1', @client, '{0:yyyy-MM-dd}', 10, 10, 0),
                    (101, 'K/2', NULL, '{1:yyyy-MM-dd}', 10, 10, 0), (101, 'K/3', @client, '{2:yyyy-MM-dd}', 10, 10, 0)",
                day, day.AddDays(1), day.AddDays(3)));

            // The period runs from the day to two days after it, which leaves K/3 out.
            string[] lines = ReservationReportsTests.Print(context, "Sale canceled report", day, day.AddDays(2), 1);

            // Only the type 101 rows of the period are listed: K/1 with VAT 23.00 and brutto
            // 123.00, then K/2.
            Assert.Equal(new[] { "[SalesCanceled]", "No\tDocument\tCustomer\tNIP\tNetto\tVAT\tBrutto", "1\tK/1\tZieliński\t525-00-11\t100.00\t23.00\t123.00",
                "2\tK/2\t\t\t10.00\t0.00\t10.00", "(2 rows)" }, lines.SkipWhile(l => l != "[SalesCanceled]").Take(5));
        }

        /// <summary>Receipts and invoices of 1-2 March 2030, one of them outside; returns the hotel id.</summary>
        static int Documents(CAbstractDataBase context)
        {
            int hotel = Db.NewHotelId();
            // F/2 is inserted alone so that LAST_INSERT_ID() in the next statement is its id,
            // which links P/2 to it through dok_dodok_id; after a multi-row insert it would give
            // the first row's id. F/3, dated 3 March, lies outside the tested period.
            context.ExecuteNonQuery(string.Format(@"INSERT INTO Klienci (Nazwisko) VALUES ('Lewandowski'); SET @client = LAST_INSERT_ID();
                INSERT INTO dok_dokument (dok_typ, dok_nr, dok_nrpelny, dok_datawyst, dok_klient_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_hotel_id) VALUES
                    (1, 1, 'P/1', '2030-03-01 10:00', @client, 1, 100, 2, 50, {0}), (2, 1, 'F/1', '2030-03-02 18:00', @client, 3, 200, NULL, 0, {0}),
                    (2, 3, 'F/3', '2030-03-03', @client, 1, 900, NULL, 0, {0});
                INSERT INTO dok_dokument (dok_typ, dok_nr, dok_nrpelny, dok_datawyst, dok_klient_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_hotel_id) VALUES
                    (2, 2, 'F/2', '2030-03-02', @client, 2, 70, 1, 30, {0});
                INSERT INTO dok_dokument (dok_typ, dok_nr, dok_nrpelny, dok_datawyst, dok_klient_id, dok_platnosc1_id, dok_wbrutto1, dok_platnosc2_id, dok_wbrutto2, dok_hotel_id, dok_dodok_id) VALUES
                    (1, 2, 'P/2', '2030-03-02', @client, 2, 70, 1, 30, {0}, LAST_INSERT_ID())", hotel));
            return hotel;
        }

        [Fact]
        public void SummaryOfTheDocumentsSplitsByPaymentFormAndCountsAReceiptedInvoiceOnce()
        {
            CAbstractDataBase context = Db.Connect();
            string[] lines = ReservationReportsTests.Print(context, "SummaryOfTheDocumentsReport", new DateTime(2030, 3, 1), new DateTime(2030, 3, 2), Documents(context));

            // Payment form 1 is cash, 2 card and 3 transfer: cash 100 + 30 from the receipts, card
            // 50 + 70, transfer 200 from F/1. F/2's 100 is already counted through P/2, so the
            // total is 150 + 100 + 200 = 450.
            Assert.Equal(new[] { "Cash: 130.00", "Transfer: 200.00", "Card: 120.00", "Other: 0.00", "Total: 450.00" }, lines.Where(l => l.StartsWith("Cash:") || l.StartsWith("Transfer:") || l.StartsWith("Card:") || l.StartsWith("Other:") || l.StartsWith("Total:")));
            // F/1, issued at 18:00 on 2 March, is still in the period, so the end date covers the
            // whole day; F/2 is listed with an x in Receipt.
            Assert.Equal(new[] { "[Receipts]", "Payer\tDocument\tInvoiceDate\tNr\tCash\tTransfer\tCard\tOther\tTotal\tReceipt",
                "Lewandowski\tP/1\t2030-03-01\t1\t100.00\t0\t50.00\t0\t150.00\t", "Lewandowski\tP/2\t2030-03-02\t2\t30.00\t0\t70.00\t0\t100.00\t", "(2 rows)", "",
                "[Invoices]", "Payer\tDocument\tInvoiceDate\tNr\tCash\tTransfer\tCard\tOther\tTotal\tReceipt",
                "Lewandowski\tF/1\t2030-03-02\t1\t0\t200.00\t0\t0.00\t200.00\t", "Lewandowski\tF/2\t2030-03-02\t2\t30.00\t0\t70.00\t0\t100.00\tx", "(2 rows)" },
                lines.SkipWhile(l => l != "[Receipts]").Take(11));
        }

        [Fact]
        public void SummaryOfTheSelectedDocumentsShowsTheAmountsPaidInTheChosenForm()
        {
            CAbstractDataBase context = Db.Connect();
            int hotel = Documents(context);
            string text = null;
            Dialogs.Run(() => CashReportTests.Report(context, "SummaryOfTheSelectedDocumentsReport", hotel).Generate(context), new DateTime(2030, 3, 1), new DateTime(2030, 3, 2),
                form => text = ((FastReport.Preview.PreviewControl)form.Controls.Find("previewControl1", true)[0]).PreparedText);

            // The first payment form of the list, cash.
            string[] lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Amount holds the cash part of each document and Total its whole sum; F/1, paid by
            // transfer only, drops out, and Nr counts rows within a section, so F/2 shows 1.
            Assert.Equal(new[] { "[Receipts]", "Payer\tDocument\tInvoiceDate\tNr\tAmount\tTotal", "Lewandowski\tP/1\t2030-03-01\t1\t100.00\t150.00",
                "Lewandowski\tP/2\t2030-03-02\t2\t30.00\t100.00", "(2 rows)", "", "[Invoices]", "Payer\tDocument\tInvoiceDate\tNr\tAmount\tTotal",
                "Lewandowski\tF/2\t2030-03-02\t1\t30.00\t100.00", "(1 rows)" }, lines.SkipWhile(l => l != "[Receipts]").Take(10));
        }
    }
}
