/*
 * Defines a data set with four typed tables: Sector, SortAnalysis, HeatValue and Common. Each
 * table derives from TypedTable, and its CreateRow override returns the matching row class. The
 * constructor registers the tables in a fixed order, and LoadFromCsv walks that order, filling
 * each table from its own semicolon-separated file. LoadFromCsv clears all data first, so calling
 * it again replaces the rows instead of appending. TheCommonRow relies on Common holding a row, so
 * LoadFromCsv must have run before it is read.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace Wastecheck
{
    /// <summary>
    /// Typed data set of the program's parameters, read from the CSV files beside the program
    /// (one file per table, named after the table).
    /// </summary>
    public class ParameterData : DataSet
    {
        private readonly SectorDataTable m_Sector = new SectorDataTable();
        private readonly SortAnalysisDataTable m_SortAnalysis = new SortAnalysisDataTable();
        private readonly HeatValueDataTable m_HeatValue = new HeatValueDataTable();
        private readonly CommonDataTable m_Common = new CommonDataTable();

        public ParameterData()
        {
            DataSetName = "ParameterData";
            // Tables are added in this order, and LoadFromCsv reads the files in the same order.
            Tables.Add(m_Sector);
            Tables.Add(m_SortAnalysis);
            Tables.Add(m_HeatValue);
            Tables.Add(m_Common);
        }

        public SectorDataTable Sector { get { return m_Sector; } }
        public SortAnalysisDataTable SortAnalysis { get { return m_SortAnalysis; } }
        public HeatValueDataTable HeatValue { get { return m_HeatValue; } }
        public CommonDataTable Common { get { return m_Common; } }

        /// <summary>
        /// The single row of the Common table.
        /// </summary>
        public CommonRow TheCommonRow
        {
            // Reads the first row of Common, so it needs Common.csv to have supplied at least one
            // data line.
            get { return m_Common[0]; }
        }

        /// <summary>
        /// Reads every table from "&lt;Table&gt;.csv" in the program folder (the application
        /// base folder, which is Application.StartupPath when the program runs): a header line with
        /// the column names, then one row per line, separated by ';'. Numbers are written with
        /// a '.' in every culture.
        /// </summary>
        public ParameterData LoadFromCsv()
        {
            // Clear removes the rows of every table, so a reload replaces earlier data rather than
            // adding to it.
            Clear();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (DataTable table in Tables)
            {
                // Each table needs its own file. A missing file throws here and stops the load,
                // leaving the tables read before it filled and the rest empty.
                string[] lines = File.ReadAllLines(Path.Combine(folder, table.TableName + ".csv"), Encoding.UTF8);
                string[] header = lines[0].Split(';');
                for (int i = 1; i < lines.Length; i++)
                {
                    // Blank or whitespace-only lines are skipped, such as a trailing empty line.
                    if (lines[i].Trim().Length == 0)
                        continue;
                    string[] fields = lines[i].Split(';');
                    DataRow row = table.NewRow();
                    // Only columns named in the header are set. Table columns the file leaves out
                    // stay as NewRow created them.
                    for (int c = 0; c < header.Length; c++)
                    {
                        DataColumn col = table.Columns[header[c].Trim()];
                        // The invariant culture makes "12.5" parse as 12.5 even where the system
                        // uses a decimal comma. A value that does not convert to the column type
                        // throws FormatException. A line with fewer fields than the header throws
                        // when indexing fields.
                        row[col] = Convert.ChangeType(fields[c].Trim(), col.DataType, CultureInfo.InvariantCulture);
                    }
                    table.Rows.Add(row);
                }
            }
            return this;
        }

        public class SectorDataTable : TypedTable<SectorRow>
        {
            public SectorDataTable() : base("Sector")
            {
                AddColumn("Name", typeof(string), string.Empty);
            }

            protected override SectorRow CreateRow(DataRowBuilder builder)
            {
                return new SectorRow(builder);
            }
        }

        public class SectorRow : DataRow
        {
            internal SectorRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Name { get { return (string)this["Name"]; } }
        }

        /// <summary>
        /// Reference saturation curve: remaining mass share (1 down to 0) over the mean heat value
        /// of the remainder.
        /// </summary>
        public class SortAnalysisDataTable : TypedTable<SortAnalysisRow>
        {
            public SortAnalysisDataTable() : base("SortAnalysis")
            {
                AddColumn("SumMassPercent", typeof(float), 0f);
                AddColumn("HeatValue", typeof(float), 0f);
            }

            protected override SortAnalysisRow CreateRow(DataRowBuilder builder)
            {
                return new SortAnalysisRow(builder);
            }
        }

        public class SortAnalysisRow : DataRow
        {
            internal SortAnalysisRow(DataRowBuilder builder) : base(builder)
            {
            }

            public float SumMassPercent { get { return (float)this["SumMassPercent"]; } }
            public float HeatValue { get { return (float)this["HeatValue"]; } }
        }

        /// <summary>
        /// Heat value class, limit (percent allowed before separate collection is recommended)
        /// and description of each sort fraction.
        /// </summary>
        public class HeatValueDataTable : TypedTable<HeatValueRow>
        {
            public HeatValueDataTable() : base("HeatValue")
            {
                // This column is the key that Rows.Find in FindByHeatValueKey searches.
                SetKey(AddColumn("HeatValueKey", typeof(string), string.Empty));
                AddColumn("NumValue", typeof(float), 0f);
                AddColumn("Limit", typeof(float), 0f);
                AddColumn("Description", typeof(string), string.Empty);
            }

            protected override HeatValueRow CreateRow(DataRowBuilder builder)
            {
                return new HeatValueRow(builder);
            }

            public HeatValueRow FindByHeatValueKey(string heatValueKey)
            {
                // Returns null when no row has the given key, so callers must check before using
                // the result.
                return (HeatValueRow)Rows.Find(heatValueKey);
            }
        }

        public class HeatValueRow : DataRow
        {
            internal HeatValueRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string HeatValueKey { get { return (string)this["HeatValueKey"]; } }
            public float NumValue { get { return (float)this["NumValue"]; } }
            public float Limit { get { return (float)this["Limit"]; } }
            public string Description { get { return (string)this["Description"]; } }
        }

        public class CommonDataTable : TypedTable<CommonRow>
        {
            public CommonDataTable() : base("Common")
            {
                AddColumn("SortAnalysisName", typeof(string), string.Empty);
            }

            protected override CommonRow CreateRow(DataRowBuilder builder)
            {
                return new CommonRow(builder);
            }
        }

        public class CommonRow : DataRow
        {
            internal CommonRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string SortAnalysisName { get { return (string)this["SortAnalysisName"]; } }
        }
    }
}
