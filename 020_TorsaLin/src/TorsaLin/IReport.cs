/*
 * Defines the contract that report plug-ins implement and the GenerateTimeType modes. The contract
 * covers menu placement data (position, name, text, parent path, images), a shared parameter list,
 * and two generation entry points. One takes only a database context; the other takes a date
 * range, parameters and a hotel id and returns a FastReport report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using CKWSQL;
namespace TorsaLin
{
    public enum GenerateTimeType
    {
        Day,
        Week,
        Month,
        AnyPeriod,
        EveryDay,
        ManualGenerate,
        DATE_INTERVAL_AND_HOTELS,
        BackgroundGenerating,
        Menu,
        AfterPrint,
        Since1993toNow
    }
    public interface IReport
    {
        int Position { get; set; }
        String Name { get; set; }
        String Text { get; set; }
        /// <summary>
        /// ReportManager splits this on '|' into nested menu levels, outermost first; null or empty
        /// puts the report under the "Others" item.
        /// </summary>
        String Parent { get; set; }
        GenerateTimeType GenerateTime { get; set; }
        int Type { get; }
        void Generate(CAbstractDataBase context);
        FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id);
        string GUID { get; }
        void SetParents(params string[] parents);
        List<KeyValuePair<string, object>> Parameters { get; set; }
        Image Image { get; }
        /// <summary>
        /// Indexed by parent level, matching the segments of Parent; missing entries leave that
        /// level without an image.
        /// </summary>
        List<Image> ParentImage { get; }
    }
}
