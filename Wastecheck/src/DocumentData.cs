/*
 * Holds the user document as a DataSet of five typed tables: the document version, the company
 * master data, one row per waste fraction keyed by WasteKey, and the sort analyses in the legacy
 * Sort and the newer SortV2 layout. Each table derives from TypedTable, builds its columns in its
 * constructor and supplies its own row class, so rows made by NewRow or ReadXml come back typed.
 * Row properties read through TypedTable.Get, which throws on DBNull, so nullable columns are
 * tested with their Is...Null method first. The two fraction-name arrays build the Sort and SortV2
 * columns and so fix the order of the Add...Row parameters.
 */
using System;
using System.Data;

namespace Wastecheck
{
    /// <summary>
    /// Typed data set of the user document. It is stored as DataSet XML (WriteXml/ReadXml), so
    /// the table and column names must stay as they are.
    /// </summary>
    public class DocumentData : DataSet
    {
        /// <summary>
        /// The tables are created once with the data set and never reassigned, so the typed
        /// properties below return the same instances the constructor adds to Tables.
        /// </summary>
        private readonly DocInfoDataTable m_DocInfo = new DocInfoDataTable();
        private readonly MasterDataDataTable m_MasterData = new MasterDataDataTable();
        private readonly WasteDataTable m_Waste = new WasteDataTable();
        private readonly SortDataTable m_Sort = new SortDataTable();
        private readonly SortV2DataTable m_SortV2 = new SortV2DataTable();

        /// <summary>
        /// The 18 percentage columns of SortV2, in SortAnalysis order.
        /// </summary>
        internal static readonly string[] SortV2FractionColumns =
        {
            "U_GlassPack", "U_MetalPack", "U_PaperPack", "U_StyroPack", "U_PlasticPack", "U_Paper",
            "U_Biogenic", "U_Residual", "U_Electro", "P_Plastic", "P_PlasticComp", "P_Paper",
            "P_Wood", "P_Textile", "P_Metal", "P_Flammable", "P_Inflammable", "Remain"
        };

        /// <summary>
        /// The 10 percentage columns of the legacy Sort table.
        /// </summary>
        internal static readonly string[] SortFractionColumns =
        {
            "U_GlassPack", "U_MetalPack", "U_PaperPack", "U_StyroPack", "U_PlasticPack", "U_Paper",
            "U_Biogenic", "U_Residual", "U_Electro", "Remain"
        };

        /// <summary>
        /// The tables are added in a fixed order; together with DataSetName and the table names
        /// this sets the element names written by WriteXml and expected by ReadXml.
        /// </summary>
        public DocumentData()
        {
            DataSetName = "DocumentData";
            Tables.Add(m_DocInfo);
            Tables.Add(m_MasterData);
            Tables.Add(m_Waste);
            Tables.Add(m_Sort);
            Tables.Add(m_SortV2);
        }

        public DocInfoDataTable DocInfo { get { return m_DocInfo; } }
        public MasterDataDataTable MasterData { get { return m_MasterData; } }
        public WasteDataTable Waste { get { return m_Waste; } }
        public SortDataTable Sort { get { return m_Sort; } }
        public SortV2DataTable SortV2 { get { return m_SortV2; } }

        #region DocInfo

        public class DocInfoDataTable : TypedTable<DocInfoRow>
        {
            public DocInfoDataTable() : base("DocInfo")
            {
                // The column has a default and therefore refuses DBNull, so a new row holds an
                // empty version string until AddDocInfoRow sets it.
                AddColumn("DocVersion", typeof(string), string.Empty);
            }

            /// <summary>
            /// Called through TypedTable.NewRowFromBuilder, so NewRow and ReadXml create DocInfoRow
            /// instances; the cast in AddDocInfoRow relies on this.
            /// </summary>
            protected override DocInfoRow CreateRow(DataRowBuilder builder)
            {
                return new DocInfoRow(builder);
            }

            /// <summary>
            /// DocInfo has no primary key, so calling this again adds a further row instead of
            /// replacing the first one.
            /// </summary>
            public DocInfoRow AddDocInfoRow(string docVersion)
            {
                DocInfoRow row = (DocInfoRow)NewRow();
                row.DocVersion = docVersion;
                Rows.Add(row);
                return row;
            }
        }

        public class DocInfoRow : DataRow
        {
            internal DocInfoRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string DocVersion
            {
                get { return DocInfoDataTable.Get<string>(this, "DocVersion"); }
                set { this["DocVersion"] = value; }
            }
        }

        #endregion

        #region MasterData

        public class MasterDataDataTable : TypedTable<MasterDataRow>
        {
            public MasterDataDataTable() : base("MasterData")
            {
                // MasterDataId defaults to 1 and is the key, so a second row added without a
                // different id violates the key and Rows.Add throws a ConstraintException.
                SetKey(AddColumn("MasterDataId", typeof(int), 1));
                // Name, Address, Sector, Person and Contact get an empty default and refuse
                // DBNull; MaxLength makes the table reject a longer string on assignment, e.g. 101
                // characters for Name.
                NameColumn = AddColumn("Name", typeof(string), string.Empty, 100);
                AddressColumn = AddColumn("Address", typeof(string), string.Empty, 200);
                // Branch, BranchAddress and MainActivity pass null as default, which AddColumn
                // treats as nullable, so a new row holds DBNull in them.
                BranchColumn = AddColumn("Branch", typeof(string), null, 100);
                BranchAddressColumn = AddColumn("BranchAddress", typeof(string), null, 200);
                SectorColumn = AddColumn("Sector", typeof(string), string.Empty, 100);
                MainActivityColumn = AddColumn("MainActivity", typeof(string), null, 200);
                PersonColumn = AddColumn("Person", typeof(string), string.Empty, 100);
                ContactColumn = AddColumn("Contact", typeof(string), string.Empty, 200);
                // EmpCount defaults to 0, while CustCount and Output have no default and stay
                // DBNull until set; reading them then throws, hence IsCustCountNull and
                // IsOutputNull.
                AddColumn("EmpCount", typeof(int), 0);
                AddColumn("CustCount", typeof(int));
                AddColumn("Output", typeof(float));
            }

            /// <summary>
            /// Expose the string column objects, including the MaxLength each one was given.
            /// </summary>
            public DataColumn NameColumn { get; private set; }
            public DataColumn AddressColumn { get; private set; }
            public DataColumn BranchColumn { get; private set; }
            public DataColumn BranchAddressColumn { get; private set; }
            public DataColumn SectorColumn { get; private set; }
            public DataColumn MainActivityColumn { get; private set; }
            public DataColumn PersonColumn { get; private set; }
            public DataColumn ContactColumn { get; private set; }

            protected override MasterDataRow CreateRow(DataRowBuilder builder)
            {
                return new MasterDataRow(builder);
            }

            /// <summary>
            /// Returns a detached row filled with the column defaults; it is not part of the table
            /// until passed to AddMasterDataRow.
            /// </summary>
            public MasterDataRow NewMasterDataRow()
            {
                return (MasterDataRow)NewRow();
            }

            public void AddMasterDataRow(MasterDataRow row)
            {
                Rows.Add(row);
            }
        }

        public class MasterDataRow : DataRow
        {
            internal MasterDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Each getter throws StrongTypingException while its column holds DBNull; for Branch,
            /// BranchAddress, MainActivity, CustCount and Output call the Is...Null method first.
            /// </summary>
            public int MasterDataId { get { return Get<int>("MasterDataId"); } set { this["MasterDataId"] = value; } }
            public string Name { get { return Get<string>("Name"); } set { this["Name"] = value; } }
            public string Address { get { return Get<string>("Address"); } set { this["Address"] = value; } }
            public string Branch { get { return Get<string>("Branch"); } set { this["Branch"] = value; } }
            public string BranchAddress { get { return Get<string>("BranchAddress"); } set { this["BranchAddress"] = value; } }
            public string Sector { get { return Get<string>("Sector"); } set { this["Sector"] = value; } }
            public string MainActivity { get { return Get<string>("MainActivity"); } set { this["MainActivity"] = value; } }
            public string Person { get { return Get<string>("Person"); } set { this["Person"] = value; } }
            public string Contact { get { return Get<string>("Contact"); } set { this["Contact"] = value; } }
            public int EmpCount { get { return Get<int>("EmpCount"); } set { this["EmpCount"] = value; } }
            public int CustCount { get { return Get<int>("CustCount"); } set { this["CustCount"] = value; } }
            public float Output { get { return Get<float>("Output"); } set { this["Output"] = value; } }

            /// <summary>
            /// The Set...Null methods store DBNull, after which the matching getter throws until a
            /// value is assigned again.
            /// </summary>
            public bool IsBranchNull() { return IsNull("Branch"); }
            public void SetBranchNull() { this["Branch"] = DBNull.Value; }
            public bool IsBranchAddressNull() { return IsNull("BranchAddress"); }
            public void SetBranchAddressNull() { this["BranchAddress"] = DBNull.Value; }
            public bool IsMainActivityNull() { return IsNull("MainActivity"); }
            public bool IsCustCountNull() { return IsNull("CustCount"); }
            public void SetCustCountNull() { this["CustCount"] = DBNull.Value; }
            public bool IsOutputNull() { return IsNull("Output"); }
            public void SetOutputNull() { this["Output"] = DBNull.Value; }

            /// <summary>
            /// Forwards to TypedTable.Get, which unboxes the stored value to T, so T must match the
            /// column type exactly, e.g. int for EmpCount.
            /// </summary>
            private T Get<T>(string column)
            {
                return MasterDataDataTable.Get<T>(this, column);
            }
        }

        #endregion

        #region Waste

        public class WasteDataTable : TypedTable<WasteRow>
        {
            public WasteDataTable() : base("Waste")
            {
                // WasteKey is the primary key that FindByWasteKey searches; adding a second row
                // with the same key throws a ConstraintException.
                SetKey(AddColumn("WasteKey", typeof(string), string.Empty));
                AddColumn("Name", typeof(string), string.Empty);
                AddColumn("SeperateSys", typeof(bool), false);
                AddColumn("CollectIsle", typeof(bool), false);
                // BoxVolume -1 stands for no container volume: Apply in WasteInput writes it when
                // none is given, and UpdateConrols shows a negative value as an empty box.
                AddColumn("BoxVolume", typeof(int), -1);
                AddColumn("Mass", typeof(float), float.NaN);
                AddColumn("ASN", typeof(string), string.Empty);
                AddColumn("NonApplicable", typeof(string), string.Empty);
            }

            protected override WasteRow CreateRow(DataRowBuilder builder)
            {
                return new WasteRow(builder);
            }

            /// <summary>
            /// Returns null when no row has this key.
            /// </summary>
            public WasteRow FindByWasteKey(string wasteKey)
            {
                return (WasteRow)Rows.Find(wasteKey);
            }

            public void RemoveWasteRow(WasteRow row)
            {
                Rows.Remove(row);
            }

            public WasteRow AddWasteRow(string WasteKey, string Name, bool SeperateSys, bool CollectIsle, int BoxVolume, float Mass, string ASN, string NonApplicable)
            {
                WasteRow row = (WasteRow)NewRow();
                // The values must follow the column order set in the constructor; swapping two
                // parameters of equal type, e.g. SeperateSys and CollectIsle, goes unnoticed.
                row.ItemArray = new object[] { WasteKey, Name, SeperateSys, CollectIsle, BoxVolume, Mass, ASN, NonApplicable };
                Rows.Add(row);
                return row;
            }
        }

        public class WasteRow : DataRow
        {
            internal WasteRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string WasteKey { get { return Get<string>("WasteKey"); } set { this["WasteKey"] = value; } }
            public string Name { get { return Get<string>("Name"); } set { this["Name"] = value; } }
            public bool SeperateSys { get { return Get<bool>("SeperateSys"); } set { this["SeperateSys"] = value; } }
            public bool CollectIsle { get { return Get<bool>("CollectIsle"); } set { this["CollectIsle"] = value; } }
            public int BoxVolume { get { return Get<int>("BoxVolume"); } set { this["BoxVolume"] = value; } }
            public float Mass { get { return Get<float>("Mass"); } set { this["Mass"] = value; } }
            public string ASN { get { return Get<string>("ASN"); } set { this["ASN"] = value; } }
            public string NonApplicable { get { return Get<string>("NonApplicable"); } set { this["NonApplicable"] = value; } }

            /// <summary>
            /// The waste arises and is collected on its own: no "not arising" or "collected with"
            /// text is stored.
            /// </summary>
            public bool IsApplicable()
            {
                // Whitespace-only text counts as empty, so "  " is applicable and "Papier" is not.
                return NonApplicable.Trim().Length < 1;
            }

            private T Get<T>(string column)
            {
                return WasteDataTable.Get<T>(this, column);
            }
        }

        #endregion

        #region Sort, SortV2

        /// <summary>
        /// Sort analysis of document version 1; only written for old readers.
        /// </summary>
        public class SortDataTable : TypedTable<SortRow>
        {
            public SortDataTable() : base("Sort")
            {
                // Type holds a SubjectableType value and is the key, so each subject has at most
                // one row.
                SetKey(AddColumn("Type", typeof(int), 0));
                AddColumn("Performed", typeof(bool), false);
                // One float column per name in SortFractionColumns, default 0 and not nullable,
                // placed between Performed and Remark.
                foreach (string col in SortFractionColumns)
                    AddColumn(col, typeof(float), 0f);
                AddColumn("Remark", typeof(string), string.Empty);
            }

            protected override SortRow CreateRow(DataRowBuilder builder)
            {
                return new SortRow(builder);
            }

            public SortRow AddSortRow(int type, bool performed, float f1, float f2, float f3, float f4, float f5, float f6, float f7, float f8, float f9, float f10, string remark)
            {
                SortRow row = (SortRow)NewRow();
                // The ten fraction arguments map by position onto SortFractionColumns: f1 fills
                // U_GlassPack, f9 U_Electro and f10 Remain; the 13 entries match Type, Performed,
                // the fractions and Remark.
                row.ItemArray = new object[] { type, performed, f1, f2, f3, f4, f5, f6, f7, f8, f9, f10, remark };
                Rows.Add(row);
                return row;
            }
        }

        /// <summary>
        /// Has no typed accessors, so its values are reached by column name.
        /// </summary>
        public class SortRow : DataRow
        {
            internal SortRow(DataRowBuilder builder) : base(builder)
            {
            }
        }

        public class SortV2DataTable : TypedTable<SortV2Row>
        {
            public SortV2DataTable() : base("SortV2")
            {
                SetKey(AddColumn("Type", typeof(int), 0));
                AddColumn("Performed", typeof(bool), false);
                // Builds the 18 fraction columns from SortV2FractionColumns, so SortV2 has 21
                // columns in all.
                foreach (string col in SortV2FractionColumns)
                    AddColumn(col, typeof(float), 0f);
                AddColumn("Remark", typeof(string), string.Empty);
            }

            protected override SortV2Row CreateRow(DataRowBuilder builder)
            {
                return new SortV2Row(builder);
            }

            public SortV2Row AddSortV2Row(int type, bool Performed, float U_GlassPack, float U_MetalPack, float U_PaperPack, float U_StyroPack, float U_PlasticPack, float U_Paper, float U_Biogenic, float U_Residual, float U_Electro, float P_Plastic, float P_PlasticComp, float P_Paper, float P_Wood, float P_Textile, float P_Metal, float P_Flammable, float P_Inflammable, float Remain, string Remark)
            {
                SortV2Row row = (SortV2Row)NewRow();
                // The values follow the column order Type, Performed, the 18 fractions in
                // SortV2FractionColumns order, then Remark; the parameter order must stay in step
                // with that array.
                row.ItemArray = new object[] { type, Performed, U_GlassPack, U_MetalPack, U_PaperPack, U_StyroPack, U_PlasticPack, U_Paper, U_Biogenic, U_Residual, U_Electro, P_Plastic, P_PlasticComp, P_Paper, P_Wood, P_Textile, P_Metal, P_Flammable, P_Inflammable, Remain, Remark };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Looks up by the Type key and returns null when no row of that type exists, which
            /// ResidualRow and ProductionRow then pass on.
            /// </summary>
            public SortV2Row FindByType(int type)
            {
                return (SortV2Row)Rows.Find(type);
            }

            /// <summary>
            /// Sort analysis of the residual waste (W01), the row of type Unknown (since 2.0).
            /// </summary>
            public SortV2Row ResidualRow
            {
                get { return FindByType((int)SubjectableType.Unknown); }
            }

            /// <summary>
            /// Sort analysis of the mixed commercial waste (W20), the row of type DKW (since 3.1).
            /// </summary>
            public SortV2Row ProductionRow
            {
                get { return FindByType((int)SubjectableType.DKW); }
            }
        }

        public class SortV2Row : DataRow
        {
            internal SortV2Row(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The fraction, Performed and Remark columns all have defaults and refuse DBNull, so
            /// these getters return the stored value, e.g. 0 for a fraction of a new row.
            /// </summary>
            public float U_GlassPack { get { return SortV2DataTable.Get<float>(this, "U_GlassPack"); } set { this["U_GlassPack"] = value; } }
            public float U_MetalPack { get { return SortV2DataTable.Get<float>(this, "U_MetalPack"); } set { this["U_MetalPack"] = value; } }
            public float U_PaperPack { get { return SortV2DataTable.Get<float>(this, "U_PaperPack"); } set { this["U_PaperPack"] = value; } }
            public float U_StyroPack { get { return SortV2DataTable.Get<float>(this, "U_StyroPack"); } set { this["U_StyroPack"] = value; } }
            public float U_PlasticPack { get { return SortV2DataTable.Get<float>(this, "U_PlasticPack"); } set { this["U_PlasticPack"] = value; } }
            public float U_Paper { get { return SortV2DataTable.Get<float>(this, "U_Paper"); } set { this["U_Paper"] = value; } }
            public float U_Biogenic { get { return SortV2DataTable.Get<float>(this, "U_Biogenic"); } set { this["U_Biogenic"] = value; } }
            public float U_Residual { get { return SortV2DataTable.Get<float>(this, "U_Residual"); } set { this["U_Residual"] = value; } }
            public float U_Electro { get { return SortV2DataTable.Get<float>(this, "U_Electro"); } set { this["U_Electro"] = value; } }
            public float P_Plastic { get { return SortV2DataTable.Get<float>(this, "P_Plastic"); } set { this["P_Plastic"] = value; } }
            public float P_PlasticComp { get { return SortV2DataTable.Get<float>(this, "P_PlasticComp"); } set { this["P_PlasticComp"] = value; } }
            public float P_Paper { get { return SortV2DataTable.Get<float>(this, "P_Paper"); } set { this["P_Paper"] = value; } }
            public float P_Wood { get { return SortV2DataTable.Get<float>(this, "P_Wood"); } set { this["P_Wood"] = value; } }
            public float P_Textile { get { return SortV2DataTable.Get<float>(this, "P_Textile"); } set { this["P_Textile"] = value; } }
            public float P_Metal { get { return SortV2DataTable.Get<float>(this, "P_Metal"); } set { this["P_Metal"] = value; } }
            public float P_Flammable { get { return SortV2DataTable.Get<float>(this, "P_Flammable"); } set { this["P_Flammable"] = value; } }
            public float P_Inflammable { get { return SortV2DataTable.Get<float>(this, "P_Inflammable"); } set { this["P_Inflammable"] = value; } }
            public float Remain { get { return SortV2DataTable.Get<float>(this, "Remain"); } set { this["Remain"] = value; } }
            public bool Performed { get { return SortV2DataTable.Get<bool>(this, "Performed"); } set { this["Performed"] = value; } }
            public string Remark { get { return SortV2DataTable.Get<string>(this, "Remark"); } set { this["Remark"] = value; } }
        }

        #endregion
    }

    /// <summary>
    /// Subject of a sort analysis, stored in the Type column of Sort and SortV2.
    /// </summary>
    public enum SubjectableType
    {
        /// <summary>
        /// The values are stored as int in the Type key, so changing them would detach existing
        /// rows from ResidualRow and ProductionRow.
        /// </summary>
        Unknown = 0,
        DKW = 1
    }
}
