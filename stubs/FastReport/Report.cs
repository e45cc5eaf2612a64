// Plain stand-in for the commercial report engine, which cannot be had here. It is not a rebuild:
// it holds the members the parts call. Load reads the .frx template (its title and its declared
// data sources and parameters); Prepare lays out, as text, the parameter values and every row and
// column of the registered data sources; ShowPrepared shows that text in the preview control or in
// a window, and the exports write it to a file or stream.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using FastReport.Data;
using FastReport.Preview;

namespace FastReport
{
    public partial class Report : IDisposable
    {
        private readonly List<DataSourceBase> dataSources = new List<DataSourceBase>();
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public string FileName { get; set; }
        public string Title { get; set; }
        private PreviewControl preview;

        /// <summary>The control the prepared report is shown in; its RefreshReport prepares this report again.</summary>
        public PreviewControl Preview
        {
            get { return preview; }
            set { preview = value; if (value != null) value.Report = this; }
        }

        /// <summary>The text laid out by the last Prepare, null before it.</summary>
        public string PreparedText { get; private set; }

        public void Load(string fileName)
        {
            Load(XDocument.Load(fileName));
            FileName = fileName;
        }

        public void Load(Stream stream)
        {
            Load(XDocument.Load(stream));
        }

        private void Load(XDocument frx)
        {
            if (frx.Root == null || frx.Root.Name.LocalName != "Report")
                throw new FormatException("Not a report template");
            var title = frx.Descendants("ReportTitleBand").Descendants("TextObject").FirstOrDefault();
            Title = title == null ? null : (string)title.Attribute("Text");
            foreach (var source in frx.Descendants("TableDataSource"))
                Find((string)source.Attribute("Name")).Enabled = (string)source.Attribute("Enabled") != "false";
            foreach (var parameter in frx.Descendants("Parameter"))
                if (!parameters.Any(p => p.Key == (string)parameter.Attribute("Name")))
                    parameters.Add(new KeyValuePair<string, object>((string)parameter.Attribute("Name"), (string)parameter.Attribute("Expression")));
        }

        private DataSourceBase Find(string name)
        {
            var source = dataSources.FirstOrDefault(d => d.Name == name);
            if (source == null)
                dataSources.Add(source = new DataSourceBase { Name = name, Enabled = false });
            return source;
        }

        public void RegisterData(DataTable table, string name)
        {
            Find(name).Table = table;
        }

        /// <summary>Each table of the set is registered under its own name.</summary>
        public void RegisterData(DataSet data, string name)
        {
            foreach (DataTable table in data.Tables)
                RegisterData(table, table.TableName);
        }

        /// <summary>Null when no data source of that name was registered.</summary>
        public DataSourceBase GetDataSource(string name)
        {
            return dataSources.FirstOrDefault(d => d.Name == name && d.Table != null);
        }

        public void SetParameterValue(string name, object value)
        {
            parameters.RemoveAll(p => p.Key == name);
            parameters.Add(new KeyValuePair<string, object>(name, value));
        }

        public object GetParameterValue(string name)
        {
            return parameters.FirstOrDefault(p => p.Key == name).Value;
        }

        public bool Prepare()
        {
            var text = new StringBuilder();
            text.AppendLine(Title ?? Path.GetFileNameWithoutExtension(FileName ?? "Report"));
            foreach (var p in parameters)
                text.AppendLine(p.Key + ": " + Format(p.Value));
            foreach (var source in dataSources.Where(d => d.Enabled && d.Table != null))
            {
                text.AppendLine();
                text.AppendLine("[" + source.Name + "]");
                var columns = source.Table.Columns.Cast<DataColumn>().ToList();
                text.AppendLine(string.Join("\t", columns.Select(c => c.ColumnName)));
                foreach (DataRow row in source.Table.Rows)
                    if (row.RowState != DataRowState.Deleted)
                        text.AppendLine(string.Join("\t", columns.Select(c => Format(row[c]))));
                text.AppendLine("(" + source.Table.Rows.Count + " rows)");
            }
            PreparedText = text.ToString();
            return true;
        }

        private static string Format(object value)
        {
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            // One row a line: a value's own line breaks become spaces.
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        public void ShowPrepared()
        {
            if (Preview != null)
            {
                Preview.ShowText(PreparedText);
                return;
            }
            using (var form = new Form { Text = Title ?? "Preview", Width = 900, Height = 600 })
            {
                var preview = new PreviewControl { Dock = DockStyle.Fill };
                preview.ShowText(PreparedText);
                form.Controls.Add(preview);
                form.ShowDialog();
            }
        }

        public void Show()
        {
            if (Prepare())
                ShowPrepared();
        }

        public void Export(Export.ExportBase export, string fileName)
        {
            export.Export(this, fileName);
        }

        public void Export(Export.ExportBase export, Stream stream)
        {
            export.Export(this, stream);
        }

        public void Dispose()
        {
        }
    }
}

namespace FastReport.Data
{
    public class DataComponentBase
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
    }

    public partial class DataSourceBase : DataComponentBase
    {
        internal DataTable Table;
    }
}

namespace FastReport.Preview
{
    /// <summary>Shows the prepared report as text.</summary>
    public class PreviewControl : UserControl
    {
        private readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9) };

        public System.Drawing.Point PageOffset { get; set; }

        public PreviewControl()
        {
            Controls.Add(text);
        }

        public string PreparedText { get { return text.Text; } }

        internal void ShowText(string prepared)
        {
            text.Text = (prepared ?? "").Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            text.Select(0, 0);
        }

        internal Report Report;

        /// <summary>Prepares the report again, with the parameter values it has now, and shows it.</summary>
        public void RefreshReport()
        {
            if (Report != null && Report.Prepare())
                ShowText(Report.PreparedText);
        }
    }
}

namespace FastReport.Export
{
    /// <summary>Writes the prepared report's text.</summary>
    public abstract class ExportBase
    {
        public void Export(Report report, string fileName)
        {
            using (var stream = File.Create(fileName))
                Export(report, stream);
        }

        public void Export(Report report, Stream stream)
        {
            if (report.PreparedText == null)
                report.Prepare();
            var writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.Write(report.PreparedText);
            writer.Flush();
        }
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase { }
}

namespace FastReport.Export.Text
{
    public class TextExport : ExportBase { }
}
