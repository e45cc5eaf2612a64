/*
 * Writes the visible columns and rows of a DataGridView to a file the user picks in a save dialog.
 * The file starts with the title and a blank line, then a header line and one line per grid row.
 * Each visible cell is wrapped in double quotes and followed by a tab, and the text is written as
 * UTF-16. Decimal cells whose column format is "N" and DateTime cells are formatted first; other
 * values use ToString with embedded quotes doubled.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Drawing.Imaging;

namespace SalesReport
{
    class ExportDataGridToExel
    {
        public ExportDataGridToExel()
        {
           
        }
        /// <summary>
        /// Returns without writing anything if the user cancels the dialog.
        /// </summary>
        public static void Drukuj(DataGridView dataGridView, string tytul)
        {            
            Stream myStream;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "CSV (rozdzielony przecinkami) (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // OpenFile creates the chosen file or truncates an existing one.
                if ((myStream = saveFileDialog1.OpenFile()) != null)
                {
                    // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
                    using (StreamWriter sw = new StreamWriter(myStream, Encoding.Unicode))                    
                    {
                        sw.WriteLine(tytul);
                        sw.WriteLine("");
                        string tekst = "";

                        for (int i = 0; i < dataGridView.ColumnCount; i++)
                        {
                            // The header and row loops both skip hidden columns, so every line has
                            // the same cells in the same order.
                            if (dataGridView.Columns[i].Visible)
                            {
                                tekst += "\"";
                                tekst += dataGridView.Columns[i].HeaderText;
                                tekst += "\"\t";
                            }
                        }
                        sw.WriteLine(tekst);

                        for (int i = 0; i < dataGridView.RowCount; i++)
                        {
                            string tekst1 = "";
                            for (int j = 0; j < dataGridView.ColumnCount; j++)
                            {
                                if (dataGridView.Columns[j].Visible)
                                {
                                    tekst1 += "\"";
                                    // A null Value still yields an empty quoted cell, `""` plus a
                                    // tab, which keeps the columns aligned.
                                    if (dataGridView[j, i].Value != null)
                                    {
                                        // The DBNull check comes before the cast, which would
                                        // otherwise throw. The value is formatted with the current
                                        // culture, so 1234.5 becomes 1,234.50 under en-US.
                                        if (dataGridView.Columns[j].DefaultCellStyle.Format == "N" &&
                                            dataGridView[j, i].ValueType.Name == "Decimal"
                                            && dataGridView[j, i].Value != DBNull.Value)
                                        {
                                            tekst1 += ((Decimal)dataGridView[j, i].Value)
                                            .ToString(dataGridView.Columns[j].DefaultCellStyle.Format);

                                        }
                                        else
                                            if (dataGridView[j, i].ValueType.Name == "DateTime" &&
                                                dataGridView[j, i].Value != DBNull.Value)
                                            {
                                                // Writes only the date part, in the current
                                                // culture's short date pattern.
                                                tekst1 += ((DateTime)dataGridView[j, i].Value).ToShortDateString();

                                            }
                                            else
                                            {
                                                // Doubling quotes keeps the quoted cell intact, so
                                                // 5" becomes "5""".
                                                tekst1 += dataGridView[j, i].Value.ToString().Replace("\"", "\"\"");
                                            }
                                    }
                                    tekst1 += "\"\t";
                                }
                            }
                            sw.WriteLine(tekst1);
                        }


            sw.Close();
            myStream.Close();
            }
            }
            }
        }
    }
}
