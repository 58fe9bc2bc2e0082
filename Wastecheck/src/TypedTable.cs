using System;
using System.Collections.Generic;
using System.Data;

namespace Wastecheck
{
    /// <summary>
    /// Common base of the typed tables of DocumentData and ParameterData: creates the typed rows
    /// (also for ReadXml), enumerates them and reads typed column values.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
    {
        protected TypedTable(string name) : base(name)
        {
        }

        public TRow this[int index]
        {
            get { return (TRow)Rows[index]; }
        }

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (TRow row in Rows)
                yield return row;
        }

        protected abstract TRow CreateRow(DataRowBuilder builder);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return CreateRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        /// <summary>
        /// Adds a column; a column without default value is nullable.
        /// </summary>
        protected DataColumn AddColumn(string name, Type type, object defaultValue = null, int maxLength = -1)
        {
            DataColumn col = Columns.Add(name, type);
            if (defaultValue != null)
            {
                col.DefaultValue = defaultValue;
                col.AllowDBNull = false;
            }
            if (maxLength > 0)
                col.MaxLength = maxLength;
            return col;
        }

        protected void SetKey(DataColumn col)
        {
            PrimaryKey = new[] { col };
        }

        internal static T Get<T>(DataRow row, string column)
        {
            object value = row[column];
            if (value is DBNull)
                throw new StrongTypingException(string.Format("Der Wert für Spalte '{0}' in Tabelle '{1}' ist DBNull.", column, row.Table.TableName), null);
            return (T)value;
        }
    }
}
