/*
 * Tests the wizard's document handling, its parameter loading, and the validation and navigation
 * of its pages, all against a document kept in a temporary folder. TestHome's static constructor
 * creates that folder and uses reflection to point the document path into it. The test classes
 * call TestHome.Ensure from their own static constructors only to make that constructor run before
 * any document is loaded. NewDocument deletes the file so that DocumentSystem.Load starts again
 * from a new document. Parallel test runs are turned off for the assembly because these tests
 * share that one document path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Wastecheck;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Wastecheck.Tests
{
    /// <summary>
    /// The user document lives in a temporary folder, set before the program first asks for it.
    /// </summary>
    internal static class TestHome
    {
        /// <summary>
        /// A new GUID per run keeps the folder apart from any earlier run; the "N" format writes it
        /// as 32 hex digits with no dashes.
        /// </summary>
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "wastecheck-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A static constructor runs once, at the first access to any member of the class, so
        /// merely calling Ensure is enough to trigger the redirection.
        /// </summary>
        static TestHome()
        {
            // The folder must exist before Load or Save writes the document into it.
            Directory.CreateDirectory(Folder);
            // Mono reads the home folder once, at start, so setting HOME here would not move the
            // document: its path is pointed into the folder, and the user's own document stays untouched.
            typeof(DocumentSystem).GetField("m_docPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, Path.Combine(Folder, Path.GetFileName(DocumentSystem.DocumentPath)));
        }

        /// <summary>
        /// The body is empty because calling it is what matters: the call forces the static
        /// constructor, and with it the path change, to run first.
        /// </summary>
        internal static void Ensure()
        {
        }

        internal static DocumentData NewDocument()
        {
            // File.Delete does not throw when the file is missing, so this also works on the first
            // call; Load then finds no file, and the tests expect it to return a new
            // current-version document.
            File.Delete(DocumentSystem.DocumentPath);
            return DocumentSystem.Load();
        }
    }

    /// <summary>
    /// The wizard's jobs: document load/save/upgrade, parameters, page input and navigation.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Runs the redirection before any test in this class touches DocumentSystem.
        /// </summary>
        static ProgramTests()
        {
            TestHome.Ensure();
        }

        /// <summary>
        /// Searching all children walks the whole control tree. Single throws when the name is
        /// missing or appears twice, so a renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void NewDocumentIsSavedAndLoadedAgain()
        {
            // A new document is expected at version 3.1 with 17 waste rows, both sort-analysis
            // rows not performed, and an empty contact person.
            DocumentData doc = TestHome.NewDocument();
            Assert.Equal("3.1", doc.DocInfo[0].DocVersion);
            Assert.Equal(17, doc.Waste.Rows.Count);
            Assert.False(doc.SortV2.ResidualRow.Performed);
            Assert.False(doc.SortV2.ProductionRow.Performed);
            Assert.Equal(string.Empty, doc.MasterData[0].Person);

            doc.Waste.FindByWasteKey("W02").Mass = 12.5f;
            doc.MasterData[0].Name = "Muster GmbH";
            // Stores a null customer count. After the reload it must still be null, and reading
            // CustCount then throws StrongTypingException, which is how the typed DataSet reports
            // a null column.
            doc.MasterData[0].SetCustCountNull();
            doc.SortV2.ProductionRow.P_Wood = 7.5f;
            DocumentSystem.Save(doc);

            DocumentData loaded = DocumentSystem.Load();
            Assert.Equal(12.5f, loaded.Waste.FindByWasteKey("W02").Mass);
            Assert.Equal("Muster GmbH", loaded.MasterData[0].Name);
            Assert.True(loaded.MasterData[0].IsCustCountNull());
            Assert.Equal(7.5f, loaded.SortV2.ProductionRow.P_Wood);
            Assert.Throws<System.Data.StrongTypingException>(() => loaded.MasterData[0].CustCount);
        }

        [Fact]
        public void OldDocumentIsUpgradedToCurrentVersion()
        {
            // A version 1.1 document is built by hand with only master data and six waste rows. It
            // is written straight to the document path, so Load has to upgrade it.
            DocumentData old = new DocumentData();
            old.DocInfo.AddDocInfoRow("1.1");
            DocumentData.MasterDataRow md = old.MasterData.NewMasterDataRow();
            md.Name = "Alt";
            old.MasterData.AddMasterDataRow(md);
            foreach (string key in new[] { "W01", "W04", "W08", "W10", "W12", "W20" })
                old.Waste.AddWasteRow(key, "alt " + key, true, false, 120, 1f, string.Empty, string.Empty);
            old.WriteXml(DocumentSystem.DocumentPath);

            // After the upgrade, W04 and W12 are expected to be gone, W20 renamed, W21 added, the
            // stored box volume of W01 kept, both SortV2 rows created and the master data kept.
            DocumentData doc = DocumentSystem.Load();
            Assert.Equal("3.1", doc.DocInfo[0].DocVersion);
            Assert.Null(doc.Waste.FindByWasteKey("W04"));
            Assert.Null(doc.Waste.FindByWasteKey("W12"));
            Assert.Equal("Gewerbeabfall- gemische", doc.Waste.FindByWasteKey("W20").Name);
            Assert.Equal("Textilien", doc.Waste.FindByWasteKey("W21").Name);
            Assert.Equal(120, doc.Waste.FindByWasteKey("W01").BoxVolume);
            Assert.NotNull(doc.SortV2.ResidualRow);
            Assert.NotNull(doc.SortV2.ProductionRow);
            Assert.Equal("Alt", doc.MasterData[0].Name);
        }

        [Fact]
        public void ParametersAreReadFromCsv()
        {
            // The CSV parameters must give a heat-value row for each SortV2 fraction column, a
            // positive ProcessWasteTotal limit, some sectors, and more than one named
            // sort-analysis row.
            ParameterData p = new ParameterData().LoadFromCsv();
            foreach (string key in DocumentData.SortV2FractionColumns)
                Assert.NotNull(p.HeatValue.FindByHeatValueKey(key));
            Assert.True(p.HeatValue.FindByHeatValueKey("ProcessWasteTotal").Limit > 0);
            Assert.True(p.Sector.Rows.Count > 0);
            Assert.True(p.SortAnalysis.Rows.Count > 1);
            Assert.NotEmpty(p.TheCommonRow.SortAnalysisName);
        }

        [Fact]
        public void MasterDataPageRefusesEmptyFieldsAndAppliesValidInput()
        {
            DocumentData doc = TestHome.NewDocument();
            using (Page2 page = new Page2())
            {
                page.UpdateControls(doc);
                // An empty company name alone is enough for the page to refuse.
                Find<TextBox>(page, "txtName").Text = string.Empty;
                Assert.False(page.Validate());

                Find<TextBox>(page, "txtName").Text = "Muster GmbH";
                Find<TextBox>(page, "txtAddress").Text = "Hauptstraße 1";
                Find<ComboBox>(page, "cboSector").Text = "Handel";
                Find<TextBox>(page, "txtPerson").Text = "Max Muster";
                Find<TextBox>(page, "txtContact").Text = "max@example.org";
                Find<TextBox>(page, "txtEmpCount").Text = "12";
                // A branch made only of spaces is accepted and later stored as null, but the
                // non-numeric customer count "x" is refused.
                Find<TextBox>(page, "txtBranch").Text = "  ";
                Find<TextBox>(page, "txtCustCount").Text = "x";
                Assert.False(page.Validate());

                // The customer count is now empty, but txtMainActivity is not filled yet, so the
                // page must still refuse.
                Find<TextBox>(page, "txtCustCount").Text = string.Empty;
                Assert.False(page.Validate());

                Find<TextBox>(page, "txtMainActivity").Text = "Verkauf";
                // One character over the column's MaxLength (for a limit of 100 that is 101
                // characters) must be refused.
                Find<TextBox>(page, "txtBranchAddress").Text = new string('a', doc.MasterData.BranchAddressColumn.MaxLength + 1);
                Assert.False(page.Validate());

                Find<TextBox>(page, "txtBranchAddress").Text = string.Empty;
                Assert.True(page.Validate());
                page.Apply(doc);
            }
            // Apply parses "12" into EmpCount and stores the blank branch and the empty customer
            // count as null.
            Assert.Equal("Muster GmbH", doc.MasterData[0].Name);
            Assert.Equal(12, doc.MasterData[0].EmpCount);
            Assert.True(doc.MasterData[0].IsBranchNull());
            Assert.True(doc.MasterData[0].IsCustCountNull());
        }

        [Fact]
        public void WastePageNeedsAnAmountOrANonApplicableReason()
        {
            DocumentData doc = TestHome.NewDocument();
            using (Page3 page = new Page3())
            {
                page.UpdateControls(doc);
                WasteInput paper = Find<WasteInput>(page, "wiPaper");
                WasteInput bio = Find<WasteInput>(page, "wiBiogenic");
                Assert.False(page.Validate());

                // Paper now has an amount, but biogenic waste marked as collected with another
                // stream still lacks the reason text, so the page refuses.
                paper.Mass = 2.5f;
                Find<CheckBox>(bio, "chkCollectedWith").Checked = true;
                Assert.False(page.Validate());
                Find<TextBox>(bio, "txtNonApplicable").Text = "Restmüll";
                Assert.True(page.Validate());
                page.Apply(doc);
            }
            // wiPaper writes to W02 and wiBiogenic to W03. The reason text makes W03 not
            // applicable and leaves its separate-collection flag false.
            DocumentData.WasteRow w02 = doc.Waste.FindByWasteKey("W02");
            DocumentData.WasteRow w03 = doc.Waste.FindByWasteKey("W03");
            Assert.Equal(2.5f, w02.Mass);
            Assert.True(w02.IsApplicable());
            Assert.False(w03.IsApplicable());
            Assert.Equal("Restmüll", w03.NonApplicable);
            Assert.False(w03.SeperateSys);
        }

        [Fact]
        public void WizardStaysOnAnInvalidPage()
        {
            using (Wizard wizard = new Wizard())
            {
                // A button clicks only when it can be selected, i.e. on a shown window.
                wizard.Show();
                // The wizard opens on Page2, and with an empty name Next must leave it there.
                Find<TextBox>(wizard, "txtName").Text = string.Empty;
                Find<Button>(wizard, "btnNext").PerformClick();
                Assert.IsType<Page2>(wizard.CurrentPage);

                // The fields filled here are enough for Next to pass the validation and move on to
                // Page3.
                Find<TextBox>(wizard, "txtName").Text = "Muster GmbH";
                Find<TextBox>(wizard, "txtAddress").Text = "Hauptstraße 1";
                Find<ComboBox>(wizard, "cboSector").Text = "Handel";
                Find<TextBox>(wizard, "txtPerson").Text = "Max Muster";
                Find<TextBox>(wizard, "txtContact").Text = "max@example.org";
                Find<TextBox>(wizard, "txtMainActivity").Text = "Verkauf";
                Find<Button>(wizard, "btnNext").PerformClick();
                Assert.IsType<Page3>(wizard.CurrentPage);
            }
        }

        [Fact]
        public void ValidatorReportsBadInput()
        {
            // Four characters against bounds 1 to 3, 11 above a maximum of 10, a non-number, and
            // -1 below 0 must all fail; "12" within 0 to 1000000 must pass.
            string error;
            Assert.False(Validator.CheckStringInput("abcd", 1, 3, out error));
            Assert.NotEmpty(error);
            Assert.False(Validator.CheckIntInput("11", 0, 10, out error));
            Assert.False(Validator.CheckFloatInput("abc", 0, 1000000, out error));
            Assert.False(Validator.CheckFloatInput("-1", 0, 1000000, out error));
            Assert.True(Validator.CheckFloatInput("12", 0, 1000000, out error));
        }
    }
}
