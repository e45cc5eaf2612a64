/*
 * Helpers that run a report's five-argument Generate and read back its text export, plus inserts
 * that build the rows those reports read. Generate finds the report by Name through ReportManager,
 * exports its FastReport result to text and returns the lines. Table then cuts one data source out
 * of those lines by its bracketed header. Insert is the base of Room, Stay and Cleaning, binding
 * their values by position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using CKWSQL;
using TorsaLin;

namespace Reports.Tests
{
    /// <summary>Runs a report as Start's report command does and reads back its prepared text.</summary>
    static class ReportRows
    {
        /// <summary>The lines of the named report's 5-argument Generate, prepared by the stand-in.</summary>
        public static string[] Generate(CAbstractDataBase context, string name, DateTime from, DateTime to, int hotel, params KeyValuePair<string, object>[] extra)
        {
            // langPath always comes first, and any extra pairs follow it.
            var parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", Db.ReportsFullPath) };
            parameters.AddRange(extra);
            IReport report = new ReportManager(context, Db.ReportsPath, parameters).GetReports().Single(r => r.Name == name);
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(report.Generate(context, from, to, parameters, hotel), text);
            // Splitting on '\n' and trimming '\r' gives the same lines whichever line ending the
            // export wrote.
            return Encoding.UTF8.GetString(text.ToArray()).Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>The rows of one data source, each as column name to text.</summary>
        public static List<Dictionary<string, string>> Table(string[] lines, string source)
        {
            int start = Array.IndexOf(lines, "[" + source + "]");
            // The line after "[source]" holds the column names, which become the keys of every
            // row.
            string[] columns = lines[start + 1].Split('\t');
            // Rows run until the first line that starts with "(", the row-count footer such as "(1
            // rows)".
            return lines.Skip(start + 2).TakeWhile(l => !l.StartsWith("(")).Select(l => l.Split('\t'))
                .Select(cells => columns.Select((c, i) => new { c, v = cells[i] }).ToDictionary(x => x.c, x => x.v)).ToList();
        }

        /// <summary>Runs an INSERT with @p0, @p1, ... bound to the values and returns the new id.</summary>
        public static int Insert(CAbstractDataBase context, string sql, params object[] values)
        {
            var command = new Command(sql);
            for (int i = 0; i < values.Length; i++)
                command.AddParameter("@p" + i, SqlDbType.Variant, values[i]);
            // Anything other than one affected row throws, so a failed insert never yields an id.
            if (context.ExecuteNonQuery(command) != 1)
                throw new InvalidOperationException("Not inserted: " + sql);
            return Convert.ToInt32(context.ExecuteScalar("SELECT LAST_INSERT_ID()"));
        }

        public static int Room(CAbstractDataBase context, int hotel, string symbol, int floor = 1, int cleanness = 0)
        {
            // Every room is created with Active set to 1, on floor 1 and with czystosc 0 unless
            // given.
            return Insert(context, "INSERT INTO Pokoje (Symbol, hotel_id, Pietro, czystosc, Active) VALUES (@p0, @p1, @p2, @p3, 1)", symbol, hotel, floor, cleanness);
        }

        public static int Stay(CAbstractDataBase context, int room, DateTime from, DateTime lastNight, int people, int children = 0, int extraBeds = 0, int status = 0)
        {
            // lastNight is stored as DataDo; children goes to Dzieci1 and extraBeds to Dzieci3.
            return Insert(context, "INSERT INTO Rezerwacje (PokojID, DataOd, DataDo, Osob, Dzieci1, Dzieci3, status_id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", room, from, lastNight, people, children, extraBeds, status);
        }

        public static void Cleaning(CAbstractDataBase context, int? reservation, int room, DateTime date, int? weekdays, int? interval, string notes)
        {
            // The id of the new cleaning_days row is dropped, since callers only need the row to
            // exist.
            Insert(context, "INSERT INTO cleaning_days (reservation_id, room_id, `date`, weekdays, `interval`, notes) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", reservation, room, date, weekdays, interval, notes);
        }
    }
}
