/*
 * Declares an enum of six column kinds, NVARCHAR through DECIMAL.
 */
namespace SalesReport
{
    public enum ColumnaTyp { NVARCHAR, INT , BOOL, ENUM, DATETIME, DECIMAL}
}
