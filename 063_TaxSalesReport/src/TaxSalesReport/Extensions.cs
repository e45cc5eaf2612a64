/*
 * Adds LINQ-like filtering and grouping over DataTable by copying rows into new tables built from
 * the source schema. Where and Contains filter rows. FirstWhere locates the matching row inside
 * the source table itself, so GroupBy can update its result rows in place. Both GroupBy overloads
 * keep the first row seen for each key and fold every later row with that key into it, either by
 * counting or by summing decimal columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaLin;
using System.Data;

namespace TaxSalesReport {
    static class Extensions {
        /// <summary>
        /// Copy then Clear keeps the columns but no rows, and ImportRow copies each matching row.
        /// The result is detached, so edits to it do not reach dt.
        /// </summary>
        public static System.Data.DataTable Where(this DataTable dt, Func<DataRow, bool> func) {
            System.Data.DataTable dataTable = dt.Copy();
            dataTable.Clear();

            foreach(System.Data.DataRow row in dt.Rows) {
                if (func(row)) {
                    dataTable.ImportRow(row);
                }
            }
            return dataTable;
        }
        //
        // Podsumowuje tabelę po wybranej kolumnie
        //
        public static System.Data.DataTable GroupBy<T>(this System.Data.DataTable dt, string columnName, string countingPlace = "") where T : IComparable {

            // Counting variant: key values 'A','A','A' with countingPlace 1 in each give one 'A'
            // row with a count of 3. Each duplicate adds 1 to the kept row regardless of its own
            // count. Values in columnName must cast to T.
            System.Data.DataTable ret = dt.Copy();
            System.Data.DataTable newDt = dt.Copy();
            ret.Clear();

            foreach (System.Data.DataRow row in newDt.Rows) {

                if (!ret.Contains<T>(new KeyValuePair<string, T>(columnName, (T)row[columnName]))) {
                    ret.ImportRow(row);
                }
                else {
                    // retRow comes from a detached copy and is only read; the write goes through
                    // FirstWhere, which returns the row owned by ret.
                    System.Data.DataRow retRow = ret.Where(x => ((T)x[columnName]).CompareTo((T)row[columnName]) == 0).Rows[0];
                    if(countingPlace != "")
                        ret.FirstWhere(x => ((T)x[columnName]).CompareTo((T)row[columnName]) == 0)[countingPlace] = (int)retRow[countingPlace] + 1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Summing variant: later rows with the same key add their decimal values in each listed
        /// column to the kept row, e.g. Netto 10 and 5 give 15. A column stays unchanged when
        /// either value is DBNull or a cast fails, since the exception is swallowed.
        /// </summary>
        public static System.Data.DataTable GroupBy<T>(this System.Data.DataTable dt, string columnName, params string[] sum) where T : IComparable {

            System.Data.DataTable ret = dt.Copy();
            System.Data.DataTable newDt = dt.Copy();
            ret.Clear();

            foreach (System.Data.DataRow row in newDt.Rows) {
                if (!ret.Contains<T>(new KeyValuePair<string, T>(columnName, (T)row[columnName]))) {
                    ret.ImportRow(row);
                }
                else {
                    System.Data.DataRow retRow = ret.FirstWhere(x => ((T)x[columnName]).CompareTo((T)row[columnName]) == 0);
                    foreach (string db in sum) {
                        try {
                            if (!(retRow[db] is DBNull || row[db] is DBNull)) {
                                decimal num1 = (decimal)retRow[db];
                                decimal num2 = (decimal)row[db];
                                retRow[db] = num1 + num2;
                            }
                        }
                        catch (Exception) {

                        }

                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// True when any row's key column compares equal to the value; every value in that column
        /// must cast to T.
        /// </summary>
        public static bool Contains<T>(this System.Data.DataTable dt, KeyValuePair<string, T> contains) where T : IComparable{
            if (dt.Where(x => ((T)x[contains.Key]).CompareTo(contains.Value) == 0).Rows.Count == 0) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the row of dt itself, not a copy, by matching each row against the first
        /// filtered match with CompareTo. At least one row must satisfy func, or indexing the empty
        /// copy throws.
        /// </summary>
        public static System.Data.DataRow FirstWhere(this DataTable dt, Func<DataRow, bool> func) {
            System.Data.DataTable dataTable = dt.Copy();
            dataTable.Clear();

            foreach (System.Data.DataRow row in dt.Rows) {
                if (func(row)) {
                    dataTable.ImportRow(row);
                }
            }
            for (int i = 0; i < dt.Rows.Count; i++) {
                DataRow row1 = dt.Rows[i];
                DataRow row2 = dataTable.Rows[0];

                if (row1.CompareTo(row2)) {
                    return dt.Rows[i];
                }
            }
            return dt.Rows[dt.Rows.IndexOf(dataTable.Rows[0])];
        }
        /// <summary>
        /// Rows count as equal when every column of row1's table has the same string form in both
        /// rows, so row2 needs at least as many columns.
        /// </summary>
        public static bool CompareTo(this DataRow row1, DataRow row2) {
            for (int i = 0; i < row1.Table.Columns.Count; i++) {
                if (row1[i].ToString() != row2[i].ToString()) {
                    return false;
                }
            }
            return true;
        }
    }
}
