/*
 * Loads and saves the application's single data document as XML at a fixed path under the user's
 * personal folder. Load reads the file, takes the stored version from the first DocInfo row and
 * passes it through a chain of converters. Each converter edits the tables and returns the version
 * it stamped, so a 1.1 file steps through 1.2 and 2.0 to 3.1 in one call. If the file is missing,
 * unreadable or ends on any version other than 3.1, the document is reset to defaults by
 * InitDocument. A warning is shown first in the unreadable and wrong-version cases. Save writes
 * the document back to the same path.
 */
using System;
using System.IO;

namespace Wastecheck {
    internal class DocumentSystem {
        private const string DocVersion = "3.1";

        /// <summary>
        /// Null until DocumentPath is first read, then cached for the rest of the run.
        /// </summary>
        private static String m_docPath;

        public static DocumentData Load() {
            DocumentData doc = new DocumentData();
            string msg;

            // First try to open the XML with giving structure
            try {
                // A missing file is not treated as an error: control skips to InitDocument without
                // a warning.
                if (File.Exists(DocumentPath)) {
                    doc.ReadXml(DocumentPath);

                    // A file without a DocInfo row gets "< 1.0", which no converter matches, so it
                    // ends in the version warning and a reset.
                    string version = doc.DocInfo.Rows.Count > 0 ? doc.DocInfo[0].DocVersion : "< 1.0";

                    // Convert to latest format
                    if (version == "1.1") version = Convert_1_1_to_1_2(doc);
                    // These checks are not else-chained, so each converter's returned version
                    // feeds the next check. Reordering them would leave a 1.1 file short of the
                    // current version.
                    if (version == "1.2") version = Convert_1_2_to_2_0(doc);
                    if (version == "2.0") version = Convert_2_0_to_3_1(doc);

                    // Any version still unmatched here, such as an unknown or newer one, is
                    // discarded: after the warning, control falls through to InitDocument.
                    if (version != DocVersion) {
                        msg = "Die gespeicherten Daten konnten nicht geladen werden!\r\n" +
                            "Die Dokumentversion ist '{0}' es wird jedoch die Version '{1}' benötigt. " +
                            "Das bestehende Dokument wird mit den beim 'Fertigstellen' mit den neuen Eingeben überschrieben.";

                        msg = String.Format(msg, version, DocVersion);

                        Program.ShowWarning(null, msg);
                    }
                    else {
                        return doc;
                    }
                }
            }
            catch (Exception e) {
                // Failures from ReadXml or from a converter land here, and any rows already read
                // are wiped by InitDocument's Clear.
                msg = "Die gespeicherten Daten konnten nicht geladen werden!\r\n" +
                    "Datei: '{0}'\r\n" +
                    "Fehler: {1}";

                msg = String.Format(msg, DocumentPath, e.Message);

                Program.ShowWarning(null, msg);
            }

            // Reached on a missing file, a version mismatch or an exception.
            InitDocument(doc);

            return doc;
        }

        private static string Convert_1_1_to_1_2(DocumentData doc) {
            RemoveWasteRow(doc, "W04");
            RemoveWasteRow(doc, "W08");
            RemoveWasteRow(doc, "W10");
            RemoveWasteRow(doc, "W12");
            UpdateName(doc, "W20", "Gewerbeabfall- gemische");
            UpdateDocumentVersion(doc, "1.2");

            // Reads back the version that UpdateDocumentVersion just wrote, which also guarantees
            // that a DocInfo row exists.
            return doc.DocInfo[0].DocVersion;
        }

        private static string Convert_1_2_to_2_0(DocumentData doc) {
            // Adds the Unknown SortV2 row that InitDocument also creates.
            doc.SortV2.AddSortV2Row((int)SubjectableType.Unknown, false, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, string.Empty);
            AddWasteRow(doc, "W21", "Textilien");
            UpdateDocumentVersion(doc, "2.0");

            return doc.DocInfo[0].DocVersion;
        }

        private static string Convert_2_0_to_3_1(DocumentData doc) {
            // Adds the DKW SortV2 row. Together with the 1.2 step, this gives the same two SortV2
            // rows as a fresh document.
            doc.SortV2.AddSortV2Row((int)SubjectableType.DKW, false, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, string.Empty);
            UpdateDocumentVersion(doc, "3.1");

            return doc.DocInfo[0].DocVersion;
        }

        private static void UpdateDocumentVersion(DocumentData doc, string ver) {
            // Creates the DocInfo row if the file had none, so the converters can index DocInfo[0]
            // afterwards.
            if (doc.DocInfo.Rows.Count > 0) doc.DocInfo[0].DocVersion = ver;
            else
                doc.DocInfo.AddDocInfoRow(ver);
        }

        private static void RemoveWasteRow(DocumentData doc, string wasteKey) {
            DocumentData.WasteRow row = doc.Waste.FindByWasteKey(wasteKey);

            // Missing keys are ignored, so the conversion also runs on files that never had these
            // rows.
            if (row != null) doc.Waste.RemoveWasteRow(row);
        }

        private static void UpdateName(DocumentData doc, string wasteKey, string name) {
            DocumentData.WasteRow row = doc.Waste.FindByWasteKey(wasteKey);

            if (row != null) row.Name = name;
        }

        public static void Save(DocumentData doc) {
            // Overwrites any existing file at DocumentPath.
            doc.WriteXml(DocumentPath);
        }

        private static void InitDocument(DocumentData doc) {
            // Clearing first discards anything that a failed or outdated read left in the tables.
            doc.Clear();
            doc.DocInfo.AddDocInfoRow(DocVersion);

            DocumentData.MasterDataRow md = doc.MasterData.NewMasterDataRow();
            md.MasterDataId = 1;
            md.Name = string.Empty;
            md.Address = string.Empty;
            md.Sector = string.Empty;
            md.Contact = string.Empty;
            md.EmpCount = 0;
            doc.MasterData.AddMasterDataRow(md);

            AddWasteRow(doc, "W01", "Restmüll");
            AddWasteRow(doc, "W02", "Altpapier");
            AddWasteRow(doc, "W03", "Bioabfall");
            AddWasteRow(doc, "W05", "Papier, Karton, ...");
            AddWasteRow(doc, "W06", "Glas");
            AddWasteRow(doc, "W07", "Holz");
            AddWasteRow(doc, "W09", "Metalle");
            AddWasteRow(doc, "W11", "Kunststoffe");
            AddWasteRow(doc, "W13", "Sonstige Packstoffe");
            AddWasteRow(doc, "W14", "Altpapier und Kartonagen");
            AddWasteRow(doc, "W15", "Altholz");
            AddWasteRow(doc, "W16", "Sonstige, nicht gefährlich");
            AddWasteRow(doc, "W17", "Metalle");
            AddWasteRow(doc, "W18", "Kunststoffe");
            AddWasteRow(doc, "W19", "Sonstige, gefährlich");
            AddWasteRow(doc, "W20", "Gewerbeabfall- gemische");
            AddWasteRow(doc, "W21", "Textilien");

            doc.Sort.AddSortRow((int)SubjectableType.Unknown, false, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, string.Empty);
            doc.SortV2.AddSortV2Row((int)SubjectableType.Unknown, false, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, string.Empty);
            doc.SortV2.AddSortV2Row((int)SubjectableType.DKW, false, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, string.Empty);
        }

        private static void AddWasteRow(DocumentData doc, string key, string name) {
            // Each new waste row starts with both flags false, -1, a zero amount and two empty
            // strings.
            doc.Waste.AddWasteRow(key, name, false, false, -1, 0f, string.Empty, string.Empty);
        }

        public static string DocumentPath {
            get {
                // Resolves to the user's personal documents folder; the combined path is computed
                // once and reused.
                if (m_docPath == null) m_docPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                       "AbfallcheckAssistent.dat");

                return m_docPath;
            }
        }
    }
}
