/*
 * Supplies the content for a report template: the base processor calls back by placeholder name,
 * and this class answers with images (fixed resources, a diagram, two saturation charts) or texts
 * (master data fields, single waste fields, prebuilt XML fragments). Master data texts come from
 * the first master data row, taken once by the constructor. Waste fields are reached through names
 * of the form "Waste.<key>.<column>" and parsed in GetWasteText. ExportImages writes the same
 * diagram and charts as files, apart from any report build.
 */
using System;
using Obrotro.Reporting;
using System.IO;
using System.Windows.Forms;
using Wastecheck.Properties;
using System.Drawing;

namespace Wastecheck {
    /// <summary>
    /// Represents a text processing report.
    /// </summary>
    internal class Report : ReportBase {
        /// <summary>
        /// Document data that every lookup reads from; also handed to the fragment and diagram
        /// builders.
        /// </summary>
        private DocumentData m_Doc;
        /// <summary>
        /// First master data row, cached by the constructor; every "MasterData." text is read from
        /// it.
        /// </summary>
        private DocumentData.MasterDataRow m_MasterData;
        private FragmentBuilder m_FragBuilder;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public Report(DocumentData doc)
            : base("Betrieblicher Abfallcheck") {
            this.m_Doc = doc;
            // Reads row 0, so the MasterData table must hold at least one row before a report is
            // created.
            this.m_MasterData = m_Doc.MasterData[0];
            this.m_FragBuilder = new FragmentBuilder(this.m_Doc);
        }

        /// <summary>
        /// Maps an image placeholder name to an image. The two chart names yield null when the
        /// matching sort analysis has not been performed, and unknown names fall through to the
        /// base class, which returns null.
        /// </summary>
        protected override Image ProcessGetImage(string name, float width, float height) {
            if (name == "ReportCover") {
                return Resources.ReportCover;
            } else if (name == "ReportHeader") {
                return Resources.ReportHeader;
            } else if (name == "ReportFooter") {
                return Resources.ReportFooter;
            } else if (name == "StazenlaRen") {
                // The diagram is rebuilt from the current document on each request.
                DiagramImageBuilder builder = new DiagramImageBuilder(this.m_Doc);
                return builder.BuildImage();
            } else if (name == "SaturationChartResidual") {
                if (this.m_Doc.SortV2.ResidualRow.Performed) {
                    ChartImageBuilder builder = new ChartImageBuilder();
                    // The chart is drawn from the wizard's chart at the width and height the
                    // template asks for.
                    return builder.BuildImage(Wastecheck.Program.Wizard.SaturationChartResidual, width, height);
                } else {
                    return null;
                }
            } else if (name == "SaturationChartProduction") {
                if (this.m_Doc.SortV2.ProductionRow.Performed) {
                    ChartImageBuilder builder = new ChartImageBuilder();
                    return builder.BuildImage(Wastecheck.Program.Wizard.SaturationChartProduction, width, height);
                } else {
                    return null;
                }
            } else {
                return base.ProcessGetImage(name, width, height);
            }
        }

        /// <summary>
        /// Names are tried in order: master data fields, waste fields by prefix, XML fragments,
        /// then the base class. "Info." names never reach here, because OnGetText answers them
        /// first.
        /// </summary>
        protected override string ProcessGetText(string name) {
            #region Masterdata

            if (name == "MasterData.Name") {
                return this.m_MasterData.Name;
            }

            if (name == "MasterData.Branch") {
                // Nullable columns are checked with their Is...Null method and give an empty
                // string when unset; the other fields are returned directly.
                return !this.m_MasterData.IsBranchNull() ? this.m_MasterData.Branch : string.Empty;
            }

            if (name == "MasterData.Sector") {
                return this.m_MasterData.Sector;
            }

            if (name == "MasterData.Address") {
                return this.m_MasterData.Address;
            }

            if (name == "MasterData.Person") {
                return this.m_MasterData.Person;
            }

            if (name == "MasterData.Contact") {
                return this.m_MasterData.Contact;
            }

            if (name == "MasterData.EmpCount") {
                return this.m_MasterData.EmpCount.ToString();
            }

            if (name == "MasterData.CustCount") {
                return !this.m_MasterData.IsCustCountNull() ? this.m_MasterData.CustCount.ToString() : string.Empty;
            }

            if (name == "MasterData.Output") {
                // Two decimals in the current culture, so 12.5 becomes "12.50" or "12,50".
                return !this.m_MasterData.IsOutputNull() ? this.m_MasterData.Output.ToString("0.00") : string.Empty;
            }

            if (name == "MasterData.BranchAddress") {
                return !this.m_MasterData.IsBranchAddressNull() ? this.m_MasterData.BranchAddress : string.Empty;
            }

            if (name == "MasterData.MainActivity") {
                return !this.m_MasterData.IsMainActivityNull() ? this.m_MasterData.MainActivity: string.Empty;
            }



            #endregion

            #region Waste
            // Every name with this prefix goes to GetWasteText, even a malformed one, which then
            // yields an empty string.
            if (name.StartsWith("Waste.")) {
                return GetWasteText(name);
            }

            #endregion

            #region Fragments

            if (name == "Xml.SortieranalyseRest") {
                return this.m_FragBuilder.BuildSortFragmentResidual();
            }

            if (name == "Xml.SortieranalyseProd") {
                return this.m_FragBuilder.BuildSortFragmentProduction();
            }

            if (name == "Xml.Empfehlungen") {
                return this.m_FragBuilder.BuildRecomendFragment();
            }

            if (name == "Xml.AnreicherungsKurveRest") {
                // true selects the residual curve and false the production curve, matching the two
                // placeholder names.
                return this.m_FragBuilder.BuildSaturationText(true);
            }

            if (name == "Xml.AnreicherungsKurveProd") {
                return this.m_FragBuilder.BuildSaturationText(false);
            }


            #endregion

            return base.ProcessGetText(name);
        }

        /// <summary>
        /// Parses "Waste.&lt;WasteKey&gt;.&lt;Column&gt;", e.g. "Waste.K1.Mass" gives key "K1" and
        /// column "Mass". Returns an empty string when there are not exactly three parts, the key
        /// has no row or the column does not exist; a key that contains a dot therefore always
        /// gives an empty string.
        /// </summary>
        private string GetWasteText(string name) {
            DocumentData.WasteRow row;
            string key;
            string cName;
            string[] parts;

            parts = name.Split('.');

            if (parts.Length != 3)
                return string.Empty;

            key = parts[1];
            cName = parts[2];

            row = this.m_Doc.Waste.FindByWasteKey(key);

            if (row == null)
                return string.Empty;

            if (!this.m_Doc.Waste.Columns.Contains(cName))
                return string.Empty;

            // Boolean columns are written out as the German "Ja" or "Nein".
            if (cName == "SeperateSys") {
                return row.SeperateSys == false ? "Nein" : "Ja";
            } else if (cName == "CollectIsle") {
                return row.CollectIsle == false ? "Nein" : "Ja";
            } else if (cName == "BoxVolume") {
                // A negative volume counts as unset, and the value is hidden whenever IsApplicable
                // returns false.
                return !row.IsApplicable() || row.BoxVolume < 0 ? string.Empty : row.BoxVolume.ToString();
            } else if (cName == "Mass") {
                // Same rule for mass, where NaN marks an unset value.
                return !row.IsApplicable() || float.IsNaN(row.Mass) ? string.Empty : row.Mass.ToString("0.00");
            } else if (cName == "NonApplicable") {
                // Blank text gives an empty string, the fixed phrase is passed through unchanged,
                // and any other value is treated as the thing this waste is collected with and
                // wrapped in a sentence.
                if (row.NonApplicable.Trim().Length < 1)
                    return string.Empty;
                if (row.NonApplicable == "fällt im Betrieb nicht an")
                    return row.NonApplicable;
                return string.Format("wird mit {0} mitgesammelt", row.NonApplicable);
            } else {
                // Any other column is turned into text with ToString; a DBNull value becomes an
                // empty string.
                return row[parts[2]].ToString();
            }
        }

        /// <summary>
        /// Writes the diagram and both saturation charts as JPEG files into an "Abfallcheck" folder
        /// under the user's Pictures folder. Unlike ProcessGetImage, both charts are exported
        /// whether or not their analysis was performed.
        /// </summary>
        internal void ExportImages() {
            String path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            path = Path.Combine(path, "Abfallcheck");

            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            new DiagramImageBuilder(this.m_Doc).ExportImage(Path.Combine(path, "Stan.jpg"));

            new ChartImageBuilder().ExportImage(Program.Wizard.SaturationChartResidual, Path.Combine(path, "Anreicherung1.jpg"));
            new ChartImageBuilder().ExportImage(Program.Wizard.SaturationChartProduction, Path.Combine(path, "Anreicherung2.jpg"));
        }
    }
}
