/*
 * Writes the visible contents of a DataGridView to a file the user picks: a title line, a blank
 * line, a header row, then one line per grid row. Every field is wrapped in double quotes and
 * followed by a tab, so each line also ends with a tab. If the user cancels the save dialog,
 * nothing is written.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace IxvaTo.mod_statystyki
{
    /// <summary>
    /// Only the static Drukuj method does any work; the instance constructor holds no state.
    /// </summary>
    class ExportDataGridToExel
    {
        public ExportDataGridToExel()
        { }

        /// <summary>
        /// Metoda wyczytuje dane z grida do pliku .csv
        /// </summary>
        /// <param name="dataGridView">Grid zawierający dane</param>
        /// <param name="tytul">Tytuł raportu do pliku</param>
        public static void Drukuj(DataGridView dataGridView, string tytul)
        {
                Stream myStream;
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                // The first filter pair is selected by default, and the second allows any
                // extension.
                saveFileDialog1.Filter = "CSV (rozdzielony przecinkami) (.csv)|*.csv|All files (.*)|*.*";
                saveFileDialog1.RestoreDirectory = true;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    if ((myStream = saveFileDialog1.OpenFile()) != null)
                    {
                        // Encoding.Unicode writes UTF-16 little-endian text, with a byte-order
                        // mark at the start of the file.
                        StreamWriter sw = new StreamWriter(myStream, Encoding.Unicode);

                        sw.WriteLine(tytul);
                        sw.WriteLine("");
                        string linia = "";

                        // Hidden columns are skipped here and in the row loop alike, so headers
                        // and values stay aligned.
                        for (int i = 0; i < dataGridView.ColumnCount; i++)
                        {
                            if (dataGridView.Columns[i].Visible)
                            {
                                linia += "\"";
                                linia += dataGridView.Columns[i].HeaderText;
                                linia += "\"" + '\t';
                            }
                        }

                        sw.WriteLine(linia);

                        // RowCount includes the new-row placeholder when the grid allows adding
                        // rows, and that row yields a line of empty quoted fields.
                        for (int j = 0; j < dataGridView.RowCount; j++)
                        {
                            string linia1 = "";
                            for (int i = 0; i < dataGridView.ColumnCount; i++)
                            {
                                if (dataGridView.Columns[i].Visible)
                                {
                                    linia1 += "\"";
                                    // A null cell still emits an empty pair of quotes, so the
                                    // column position is kept.
                                    if (dataGridView[i, j].Value != null)
                                    {
                                        // Decimals are reformatted only when the column format is
                                        // exactly "N". For example, 1234.5 becomes 1,234.50 under
                                        // en-US.
                                        if (dataGridView.Columns[i].DefaultCellStyle.Format == "N" && dataGridView[i, j].ValueType.Name == "Decimal" && dataGridView[i, j].Value != DBNull.Value)
                                        {
                                            linia1 += ((Decimal)dataGridView[i, j].Value).ToString(dataGridView.Columns[i].DefaultCellStyle.Format);
                                        }
                                        else if (dataGridView[i, j].ValueType.Name == "DateTime" && dataGridView[i, j].Value != DBNull.Value)
                                        {
                                            // Dates lose their time part and use the current
                                            // culture's short date pattern.
                                            linia1 += ((DateTime)dataGridView[i, j].Value).ToShortDateString();
                                        }
                                        else
                                        {
                                            // Embedded quotes are doubled, as a quoted CSV field
                                            // requires: a"b becomes a""b.
                                            linia1 += dataGridView[i, j].Value.ToString().Replace("\"", "\"\"");
                                        }
                                    }
                                    linia1 += "\"" + '\t';
                                }
                            }
                            sw.WriteLine(linia1);
                        }
                        // Closing the writer flushes the buffered text and also closes the
                        // underlying stream.
                        sw.Close();
                        myStream.Close();
                    }
                }
            }





    }
}
