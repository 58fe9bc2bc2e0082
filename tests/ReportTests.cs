/*
 * Tests the report parts. SortAnalysis and the chart images run inside this process. The report
 * PDF, the recommendation text, the placeholder texts and the flow diagram run through
 * ProgramRunner in a separate mono process, because those steps need the program's own templates.
 * Run writes the document into a fresh HOME, starts the test executable with quoted arguments and
 * returns its standard output. A non-zero exit fails the test, with standard error as the message.
 * Analysis marks a sort-analysis row as performed and sets its paper and biogenic shares.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Nevron.NChart;
using UglyToad.PdfPig;
using Xunit;

namespace Wastecheck.Tests
{
    /// <summary>
    /// The report job: the saturation curves (Page10, SortAnalysis, ChartImageBuilder) in this
    /// process, and the steps that read the program's templates (Report, FragmentBuilder,
    /// DiagramImageBuilder) through ProgramRunner in a process of their own.
    /// </summary>
    public class ReportTests
    {
        static ReportTests()
        {
            TestHome.Ensure();
        }

        /// <summary>
        /// Writes the document into a HOME of its own and runs one step of ProgramRunner there.
        /// </summary>
        private static string Run(DocumentData doc, params string[] args)
        {
            // A new folder for each call keeps the runs apart. The program reads its document from
            // HOME, so the file is written here under the name it looks for.
            string home = Path.Combine(TestHome.Folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            doc.WriteXml(Path.Combine(home, "AbfallcheckAssistent.dat"));
            // The child runs this same test assembly under mono. Each argument is wrapped in
            // double quotes so that a path with spaces stays one argument.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Wastecheck.Tests.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            // Only the child's environment gets the new HOME; the test process keeps its own.
            psi.EnvironmentVariables["HOME"] = home;
            using (Process p = Process.Start(psi))
            {
                // Both streams are read to their end before WaitForExit, so the exit code is
                // checked only after the child has closed them.
                string output = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // On failure, the child's standard error becomes the assertion message.
                Assert.True(p.ExitCode == 0, error);
                return output;
            }
        }

        /// <summary>
        /// Picks the residual or the production row, marks it performed and sets the paper and
        /// biogenic shares in percent. The row is returned so that callers can set further
        /// fractions on it.
        /// </summary>
        private static DocumentData.SortV2Row Analysis(DocumentData doc, bool residual, float paper, float biogenic)
        {
            DocumentData.SortV2Row row = residual ? doc.SortV2.ResidualRow : doc.SortV2.ProductionRow;
            row.Performed = true;
            row.U_Paper = paper;
            row.U_Biogenic = biogenic;
            return row;
        }

        [Fact]
        public void SortAnalysisGivesHeatValueFractionsAndSaturationPoints()
        {
            DocumentData doc = TestHome.NewDocument();
            SortAnalysis sa = new SortAnalysis(Analysis(doc, true, 50f, 50f), true);
            // Heat classes from HeatValue.csv: paper 12, biowaste 4; limits 3 and 5.
            Assert.Equal(8f, sa.HeatValue, 3);
            Assert.Equal(50f, sa.Fraction, 3);
            // Each fraction counts only above its limit: paper 50 − 3 = 47, biowaste 50 − 5 = 45,
            // which gives 92.
            Assert.Equal(47f + 45f, sa.SepCollFraction, 3);
            Assert.Equal(0f, sa.ProductionWaste, 3);
            // The saturation points are expected in the order biowaste first, at a summed mass of
            // 1 and heat value 8, then paper at 0.5 and 12.
            Assert.Equal(new[] { 1f, 0.5f }, sa.SaturationData.Select(i => i.SumMassPercent));
            Assert.Equal(new[] { 8f, 12f }, sa.SaturationData.Select(i => i.HeatValue));
            Assert.Equal("U_Biogenic", sa.SaturationData[0].Fraction);

            // A residual sample is not charged for its own residual fraction; a production one is.
            // (Residual limit 10 %: 20 % counts 10.)
            Analysis(doc, false, 50f, 50f).U_Residual = 20f;
            // Both rows get the same 20 % residual share, so they differ only in the residual
            // flag.
            doc.SortV2.ResidualRow.U_Residual = 20f;
            // The production row adds 20 − 10 = 10 to the 92 above, which gives 102. The residual
            // row stays at 92.
            Assert.Equal(sa.SepCollFraction + 10f, new SortAnalysis(doc.SortV2.ProductionRow, false).SepCollFraction, 3);
            Assert.Equal(sa.SepCollFraction, new SortAnalysis(doc.SortV2.ResidualRow, true).SepCollFraction, 3);
        }

        [Fact]
        public void SaturationPageShowsTheReferenceCurveAndChartImagesAre300Dpi()
        {
            using (Page10 page = new Page10())
            {
                // The first series of the first chart must hold one point, both X and Y, for each
                // sort-analysis parameter row.
                NLineSeries reference = (NLineSeries)page.chartResidual.Charts[0].Series[0];
                Assert.Equal(Program.Parameter.SortAnalysis.Rows.Count, reference.Values.Count);
                Assert.Equal(Program.Parameter.SortAnalysis.Rows.Count, reference.XValues.Count);

                // 80 mm at 300 dpi is 80 / 25.4 × 300 ≈ 945 pixels wide. With height 0 the height
                // follows the chart's aspect ratio at the same resolution.
                using (Image image = new ChartImageBuilder().BuildImage(page.chartResidual, 80, 0))
                {
                    Assert.Equal(Util.MillimeterToPixel(80, 300), image.Width);
                    Assert.Equal(Util.MillimeterToPixel(80f * page.chartResidual.Height / page.chartResidual.Width, 300), image.Height);
                }
            }
        }

        [Fact]
        public void ReportPdfHoldsMasterDataAndWasteAmounts()
        {
            DocumentData doc = TestHome.NewDocument();
            doc.MasterData[0].Name = "Muster GmbH";
            doc.MasterData[0].Contact = "office@muster.example";
            doc.Waste.FindByWasteKey("W02").Mass = 12.5f;
            // A not-applicable row marked with the note text must show that text in the PDF.
            doc.Waste.FindByWasteKey("W03").NonApplicable = Util.WasteNoteUsedText;
            string pdf = Path.Combine(TestHome.Folder, Guid.NewGuid().ToString("N") + ".pdf");
            Run(doc, "report", pdf);

            using (PdfDocument document = PdfDocument.Open(pdf))
            {
                string text = string.Join(" ", document.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
                Assert.Contains("Muster GmbH", text);
                Assert.Contains("office@muster.example", text);
                // The mass 12.5 is expected with two decimals, as 12.50.
                Assert.Contains("12.50", text);
                Assert.Contains(Util.WasteNoteUsedText, text);
            }
        }

        [Fact]
        public void RecommendationsFollowTheEnteredAmounts()
        {
            // Nothing entered: only the packaging rule (P6) fires.
            string none = Run(TestHome.NewDocument(), "recommend");
            Assert.Contains("getrennte Sammlung Ihrer Verpackungen", none);
            Assert.DoesNotContain("Mülltonne", none);
            Assert.DoesNotContain("Sortieranalyse", none);

            // Residual waste without an analysis asks for one; no residual bin asks for one (P5).
            DocumentData doc = TestHome.NewDocument();
            doc.Waste.FindByWasteKey("W01").Mass = 10f;
            doc.Waste.FindByWasteKey("W05").Mass = 2f;
            string amounts = Run(doc, "recommend");
            Assert.Contains("Führen Sie eine Sortieranalyse für Ihren Restmüll", amounts);
            Assert.DoesNotContain("Verpackungen ein.", amounts);
            // With no residual bin in use, the community bin advice is expected instead of the
            // analysis request.
            doc.Waste.FindByWasteKey("W01").NonApplicable = Util.WasteNoteUsedText;
            Assert.Contains("Mülltonne der Gemeinde", Run(doc, "recommend"));

            // A performed analysis: low heat value selects MVA/MBA, fractions over their limit
            // ask for separate collection, the others don't; the table shows the surplus mass.
            doc = TestHome.NewDocument();
            doc.Waste.FindByWasteKey("W01").Mass = 10f;
            Analysis(doc, true, 50f, 50f);
            string analysed = Run(doc, "recommend");
            Assert.Contains("einer MVA/MBA zu", analysed);
            Assert.Contains("Fraktion Bioabfall des Restmülls", analysed);
            Assert.Contains("Fraktion Papier des Restmülls", analysed);
            Assert.DoesNotContain("Glasverpackungen des Restmülls", analysed);
            Assert.DoesNotContain("Sortieranalyse für Ihren Restmüll", analysed);
            // A surplus of 45 % of the 10 t of residual waste appears in the table as 4.50 t.
            Assert.Contains("~ 4.50 t", analysed);
        }

        [Fact]
        public void WasteTextsCoverMissingKeysColumnsAndNonApplicableRows()
        {
            DocumentData doc = TestHome.NewDocument();
            // A NaN mass and a not-applicable row that still holds 7 t must both print as empty.
            // The mass 3.456 must round to 3.46.
            doc.Waste.FindByWasteKey("W02").Mass = float.NaN;
            doc.Waste.FindByWasteKey("W03").Mass = 3.456f;
            doc.Waste.FindByWasteKey("W03").BoxVolume = 240;
            doc.Waste.FindByWasteKey("W05").NonApplicable = "Restmüll";
            doc.Waste.FindByWasteKey("W05").Mass = 7f;
            // W99 does not exist and Colour is not a column, so both must answer with empty text.
            string[] lines = Run(doc, "text", "Waste.W99.Mass", "Waste.W03.Colour", "Waste.W02.Mass", "Waste.W03.Mass",
                "Waste.W03.BoxVolume", "Waste.W05.Mass", "Waste.W05.NonApplicable", "Waste.W03.SeperateSys", "Waste.W03.Name")
                .Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The runner prints <null> for a null answer, so the empty lines expected here mean
            // OnGetText returned empty text, not null. False is printed as "Nein".
            Assert.Equal(new[] { "", "", "", "3.46", "240", "", "wird mit Restmüll mitgesammelt", "Nein", "Bioabfall" }, lines.Take(9));
        }

        [Fact]
        public void DiagramFillsFlowsFromApplicableRowsInKeyOrder()
        {
            DocumentData doc = TestHome.NewDocument();
            doc.MasterData[0].Name = "Muster GmbH";
            doc.Waste.FindByWasteKey("W01").Mass = 40f;
            doc.Waste.FindByWasteKey("W01").SeperateSys = true;
            doc.Waste.FindByWasteKey("W02").NonApplicable = Util.WasteNoteUsedText;
            doc.Waste.FindByWasteKey("W03").Mass = 10f;
            doc.Waste.FindByWasteKey("W03").SeperateSys = true;
            // Each line reads label|link text|width|visibility. m_HFlows is printed first, so the
            // first lines are the H flows in order.
            string[] flows = Run(doc, "diagram").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            // H01 takes W01, the not-applicable W02 leaves its slot to W03; H03 and H04 stay hidden.
            string[] h01 = flows[0].Split('|'), h02 = flows[1].Split('|');
            // Masses are printed with two decimals, so 40 t becomes "40.00".
            Assert.Equal(new[] { "Restmüll", "40.00" }, h01.Take(2));
            Assert.Equal(new[] { "Bioabfall", "10.00" }, h02.Take(2));
            Assert.Equal("True", h01[3]);
            // Only two rows are applicable, so the third H flow stays hidden.
            Assert.Equal("False", flows[2].Split('|')[3]);
            // Widths scale with the largest mass: 40 t is four times as wide as 10 t.
            Assert.InRange(int.Parse(h01[2]), 4 * int.Parse(h02[2]), 4 * int.Parse(h02[2]) + 4);
        }
    }
}
