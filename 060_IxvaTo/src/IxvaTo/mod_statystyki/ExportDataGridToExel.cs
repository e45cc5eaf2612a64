/*
 * Writes the visible columns and every row of a DataGridView to a file the user picks. The file
 * holds a title line, a blank line, a header line, and then one line per grid row. Each field is
 * wrapped in double quotes and followed by a tab, so every line ends in a tab. The text is written
 * as UTF-16.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;

namespace IxvaTo.mod_statystyki
{
    class ExportDataGridToExel
    {
        public ExportDataGridToExel()
        {
        }
        /// <summary>
        /// If the save dialog is not confirmed, nothing is written. tytul is written unchanged as
        /// the first line.
        /// </summary>
        public static void Drukuj(DataGridView dataGridView, string tytul)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "CSV (rozdzielony przecinkami) (.csv)|*.csv|All files (.*)|*.*";
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Stream stream = saveFileDialog.OpenFile();
                if (stream != null)
                {

                    StreamWriter streamWriter = new StreamWriter(stream, Encoding.Unicode);
                    streamWriter.WriteLine(tytul);
                    streamWriter.WriteLine("");
                    string cos = "";
                    // Hidden columns are skipped both here and in the row loop, so each header
                    // field lines up with the data fields below it.
                    for (int j = 0; j < dataGridView.ColumnCount; j++)
                    {
                        if (dataGridView.Columns[j].Visible == true)
                        {
                            cos += "\"";
                            cos += dataGridView.Columns[j].HeaderText; ;
                            cos += "\"\t";
                        }

                    }
                    streamWriter.WriteLine(cos);
                    // Pobierz liczbę wierszy z kontrolki DataGridView i zapisz
                    // informacje do strumienia.
                    for (int i = 0; i < dataGridView.RowCount; i++)
                    {
                        string linia = "";
                        for (int j = 0; j < dataGridView.ColumnCount; j++)
                        {
                            if (dataGridView.Columns[j].Visible == true)
                            {
                                linia += "\"";
                                // A null value gives an empty quoted field. A DBNull value fails
                                // the type-specific checks and falls to the last branch, whose
                                // ToString is empty.
                                if (dataGridView[j, i].Value != null)
                                {
                                    // This branch runs only where the column's own cell style was
                                    // set to "N" and the cell holds a decimal. For example, 1234.5
                                    // becomes 1,234.50 under an en-US culture.
                                    if (dataGridView.Columns[j].DefaultCellStyle.Format == "N" && dataGridView[j, i].ValueType.Name == "Decimal" &&
                                        dataGridView[j, i].Value != DBNull.Value)
                                    {
                                        linia += ((decimal)dataGridView[j, i].Value).ToString(dataGridView.Columns[j].DefaultCellStyle.Format);
                                    }
                                    else
                                        if (dataGridView[j, i].ValueType.Name == "DateTime" && dataGridView[j, i].Value != DBNull.Value)
                                        {
                                            // The date is written in the current culture's short
                                            // date pattern, without the time part.
                                            linia += ((DateTime)dataGridView[j, i].Value).ToShortDateString();
                                        }
                                        else
                                        {
                                            // Embedded quotes are doubled, so a value a"b is
                                            // written as "a""b".
                                            linia += dataGridView[j, i].Value.ToString().Replace("\"", "\"\"");
                                        }
                                }
                                linia += "\"\t";

                            }
                        }
                        streamWriter.WriteLine(linia);
                    }
                    // Closing the writer flushes any buffered text into the file.
                    streamWriter.Close();
                    stream.Close();
                }
            }
        }
    }
}
