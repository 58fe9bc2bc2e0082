/*
 * Builds report fragments in a markup of Group, Text, Grid and Row elements about a company's
 * waste: the two sort-analysis sections, a recommendations section with separate-collection
 * tables, and a saturation note. The constructor loads four template files from the startup folder
 * and creates one SortAnalysis for the residual row and one for the production row. Each builder
 * then reads masses from the document's waste rows and values from these analyses, tests them
 * against fixed thresholds and parameter limits, and fills the constant parts below or the loaded
 * templates. Every result except the saturation note is wrapped into the body template.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Wastecheck
{
    internal class FragmentBuilder
    {
        /// <summary>
        /// Boxed recommendation; {0} is the recommendation text shown after the bold label.
        /// </summary>
        private const string RecommendPart = @"
    <Group Spacings=""0, 0, 20, 0"" Paddings=""5"" Alignment=""Left"" Width=""100%"" Background.Color=""#FFD9E7BA"" Height=""60"">
      <Text Style=""SABox""><Block Style=""Bold"">Empfehlung: </Block>{0}</Text>
    </Group>    
";
        /// <summary>
        /// Bold subheading written once above each non-empty block of recommendations; {0} is the
        /// heading text.
        /// </summary>
        private const string RecommendH2Part = @"<Text Style=""Bold"" Alignment=""Left"" Spacings=""0, 0, 20, 0"">{0}</Text>";
        /// <summary>
        /// Same box as RecommendPart but without the label, used for "nothing present / nothing
        /// needed" notes.
        /// </summary>
        private const string EmptyPart = @"
    <Group Spacings=""0, 0, 20, 0"" Paddings=""5"" Alignment=""Left"" Width=""100%"" Background.Color=""#FFD9E7BA"" Height=""60"">
      <Text Style=""SABox"">{0}</Text>
    </Group>    
";
        private const string SepColTextPart = @"
<Group Spacings=""0, 0, 20, 0"" Alignment=""Left"" Width=""100%"">
  <Text Style=""def"" Alignment=""Justify"">Zur Erfüllung dieser Empfehlungen sind in den nachstehenden Tabellen die Fraktionen aus Ihrem gemischten Gewerbeabfall aus Produktion oder Dienstleistung ODER Restmüll (gemischte Siedlungsabfälle) in Absolutmengen dargestellt die getrennt zu sammeln wären.</Text>
</Group>
";
        /// <summary>
        /// Frame of a separate-collection table: {0} is inserted into the header after the fixed
        /// title, and {1} receives the already formatted SepRowPart rows.
        /// </summary>
        private const string SepCollectTablePart = @"
<Grid Spacings=""0, 0, 20, 0"">      
    <Borders>
        <Left Color=""#FFD9E7BA"" Width=""2"" Style=""Solid"" />
        <Right Color=""#FFD9E7BA"" Width=""2"" Style=""Solid"" />
        <Top Color=""#FFD9E7BA"" Width=""2"" Style=""Solid"" />
        <Bottom Color=""#FFD9E7BA"" Width=""2"" Style=""Solid"" />
    </Borders>
    <Column Width=""33%"" />
    <Column Width=""66%"" />

    <!-- Kopfzeile -->
    <Row Height=""24"">    
        <Cell ColSpan=""2"" Background.Color=""LightGray"" Alignment=""Center, Middle"">
            <Text Style=""def"" Alignment=""Center"">Getrennt zu erfassende Fraktionen
{0} [t/a]</Text>
        </Cell>
    </Row>
    
    {1}
</Grid>
";
        /// <summary>
        /// One table row: {0} is the fraction description (may contain line breaks), {1} a mass in
        /// tonnes printed with two decimals, so 1.404 becomes "~ 1.40 t" with the current culture's
        /// decimal separator.
        /// </summary>
        private const string SepRowPart = @"
<Row Height=""24"">    
    <Cell Paddings=""4"" Alignment=""Left, Middle"">
        <Borders Left=""LightGray, 1.8"" Bottom=""LightGray, 1.8"" />
        <Text Style=""def"">{0}</Text>
    </Cell>
	<Cell Paddings=""4"" Alignment=""Left, Middle"">
        <Borders Left=""LightGray, 1.8"" Right=""LightGray, 1.8"" Bottom=""LightGray, 1.8"" />
        <Text Style=""def"">~ {1:0.00} t</Text>
    </Cell>
</Row>
";

        /// <summary>
        /// Source of the waste rows read by GetMass, GetNames, GetIsApplicableCount and
        /// CheckRuleP5.
        /// </summary>
        private DocumentData m_Doc;
        private SortAnalysis m_SortResidual;
        private SortAnalysis m_SortProduction;
        /// <summary>
        /// The four loaded templates are used as composite format strings (except the saturation
        /// text), so their placeholders must match the argument order passed below and any literal
        /// brace must be doubled, or string.Format throws FormatException.
        /// </summary>
        private string m_FragSortResidual;
        private string m_FragSortProduction;
        private string m_FragBody;
        private string m_FragSaturationText;

        public FragmentBuilder(DocumentData doc)
        {
            // The analyses are built from Program.Document, while waste masses come from the
            // passed document.
            m_Doc = doc;

            m_SortResidual = new SortAnalysis(Program.Document.SortV2.ResidualRow, true);
            m_SortProduction = new SortAnalysis(Program.Document.SortV2.ProductionRow, false);

            string path;
            // Every template file must exist next to the executable; File.ReadAllText throws if
            // one is missing, so construction fails as a whole.
            path = Path.Combine(Application.StartupPath, "FragSortResidual.xrtp");
            m_FragSortResidual = File.ReadAllText(path);
            path = Path.Combine(Application.StartupPath, "FragSortProduction.xrtp");
            m_FragSortProduction = File.ReadAllText(path);
            path = Path.Combine(Application.StartupPath, "FragBody.xrtp");
            m_FragBody = File.ReadAllText(path);
            path = Path.Combine(Application.StartupPath, "FragSaturationText.xrtp");
            m_FragSaturationText = File.ReadAllText(path);
        }

        /// <summary>
        /// Sums the masses of the given waste keys; a key with no row, a row that is not
        /// applicable, or a NaN mass adds nothing, so W01 = 3 and W05 = NaN give 3, and no keys
        /// give 0.
        /// </summary>
        private float GetMass(params string[] wasteKeys)
        {
            float mass = 0f;
            DocumentData.WasteRow row;
            foreach (string key in wasteKeys)
            {
                row = m_Doc.Waste.FindByWasteKey(key);
                if (row != null && row.IsApplicable() && !float.IsNaN(row.Mass))
                    mass += row.Mass;
            }
            return mass;
        }

        /// <summary>
        /// Joins the names of all found rows with "+", e.g. "A+B"; unlike GetMass it ignores
        /// applicability, and missing keys are simply skipped, so the result can be empty.
        /// </summary>
        private string GetNames(params string[] wasteKeys)
        {
            StringBuilder sb = new StringBuilder();
            DocumentData.WasteRow row;
            foreach (string key in wasteKeys)
            {
                row = m_Doc.Waste.FindByWasteKey(key);
                if (row != null)
                {
                    if (sb.Length > 0)
                        sb.Append("+");
                    sb.Append(row.Name);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Counts found rows that are applicable; the int count is returned as float and compared
        /// against 1f by CheckRuleP10.
        /// </summary>
        private float GetIsApplicableCount(params string[] wasteKeys)
        {
            int count = 0;
            DocumentData.WasteRow row;
            foreach (string key in wasteKeys)
            {
                row = m_Doc.Waste.FindByWasteKey(key);
                if (row != null && row.IsApplicable())
                    count++;
            }
            return count;
        }

        /// <summary>
        /// With a performed analysis the residual template receives 17 values at indices 0 to 16 in
        /// exactly this order; otherwise a recommendation or notice box is wrapped in the body
        /// template.
        /// </summary>
        public string BuildSortFragmentResidual()
        {
            if (m_SortResidual.Performed)
                return string.Format(m_FragSortResidual,
                m_SortResidual.Data.U_GlassPack,
                m_SortResidual.Data.U_MetalPack,
                m_SortResidual.Data.U_PaperPack,
                m_SortResidual.Data.U_StyroPack,
                m_SortResidual.Data.U_PlasticPack,
                m_SortResidual.Data.U_Paper,
                m_SortResidual.Data.U_Biogenic,
                m_SortResidual.Data.U_Residual,
                m_SortResidual.Data.U_Electro,
                m_SortResidual.Data.P_Flammable,
                m_SortResidual.Data.P_Inflammable,
                m_SortResidual.Data.Remain,
                m_SortResidual.Data.Remark,
                m_SortResidual.HeatValue,
                m_SortResidual.Fraction,
                m_SortResidual.SepCollFraction,
                m_SortResidual.ProductionWaste);
            else
            {
                float mass = GetMass("W01");
                string part;
                // Strictly above 5: a W01 mass of exactly 5 yields only the notice that no
                // analysis exists.
                if (mass > 5f)
                    part = string.Format(RecommendPart, "Führen Sie eine Sortieranalyse des Restmülls durch.");
                else
                    part = string.Format(EmptyPart, "Es liegt keine Sortieranalyse des Restmülls vor.");
                return string.Format(m_FragBody, part);
            }
        }
        /// <summary>
        /// Production counterpart of BuildSortFragmentResidual; its template receives 23 values at
        /// indices 0 to 22, and the fallback uses the W20 mass with the same threshold of 5.
        /// </summary>
        public string BuildSortFragmentProduction()
        {
            if (m_SortProduction.Performed)
                return string.Format(m_FragSortProduction,
                m_SortProduction.Data.U_GlassPack,
                m_SortProduction.Data.U_MetalPack,
                m_SortProduction.Data.U_PaperPack,
                m_SortProduction.Data.U_StyroPack,
                m_SortProduction.Data.U_PlasticPack,
                m_SortProduction.Data.U_Paper,
                m_SortProduction.Data.U_Biogenic,
                m_SortProduction.Data.U_Residual,
                m_SortProduction.Data.U_Electro,
                m_SortProduction.Data.P_Plastic,
                m_SortProduction.Data.P_PlasticComp,
                m_SortProduction.Data.P_Paper,
                m_SortProduction.Data.P_Wood,
                m_SortProduction.Data.P_Textile,
                m_SortProduction.Data.P_Metal,
                m_SortProduction.Data.P_Flammable,
                m_SortProduction.Data.P_Inflammable,
                m_SortProduction.Data.Remain,
                m_SortProduction.Data.Remark,
                m_SortProduction.HeatValue,
                m_SortProduction.Fraction,
                m_SortProduction.SepCollFraction,
                m_SortProduction.ProductionWaste);
            else
            {
                float mass = GetMass("W20");
                string part;
                if (mass > 5f)
                    part = string.Format(RecommendPart, "Führen Sie eine Sortieranalyse des betrieblichen Abfallgemisches durch.");
                else
                    part = string.Format(EmptyPart, "Es liegt keine Sortieranalyse des betrieblichen Abfallgemisches vor.");
                return string.Format(m_FragBody, part);
            }
        }

        /// <summary>
        /// Assembles the whole recommendations section in report order: the two general rules, then
        /// residual recommendations and table, then production recommendations and table.
        /// </summary>
        public string BuildRecomendFragment()
        {
            StringBuilder sbMain = new StringBuilder();
            if (CheckRuleP5())
                sbMain.AppendFormat(RecommendPart, "Führen Sie für Ihren Restmüll eine Mülltonne der Gemeinde ein.");
            if (CheckRuleP6())
                sbMain.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung Ihrer Verpackungen ein.");

            BuildRecomendFragmentUrban(sbMain);
            BuildSepCollectSectionUrban(sbMain);
            BuildRecomendFragmentProd(sbMain);
            BuildSepCollectSectionProd(sbMain);
            
            // The empty notice appears only when neither any recommendation nor any table row was
            // produced.
            if (sbMain.Length <= 0)
                sbMain.AppendFormat(EmptyPart, "Es sind keine Empfehlungen notwendig.");

            return string.Format(m_FragBody, sbMain.ToString());
        }

        /// <summary>
        /// Collects residual-waste recommendations in a local builder so the subheading is written
        /// only when at least one recommendation exists.
        /// </summary>
        private void BuildRecomendFragmentUrban(StringBuilder sbMain)
        {
            // Restmüll (gemischte Siedlungsabfälle)
            StringBuilder sb = new StringBuilder();
            float massw01 = GetMass("W01");
            if (m_SortResidual.Performed)
            {
                // With an analysis exactly one of the two disposal recommendations is always
                // added.
                if (CheckRuleU1())
                    sb.AppendFormat(RecommendPart, "Führen Sie Ihren Restmüll (gemischte Siedlungsabfälle) einer thermischen Verwertung zu.");
                else
                    sb.AppendFormat(RecommendPart, "Führen Sie Ihren Restmüll (gemischte Siedlungsabfälle) einer MVA/MBA zu.");
            }
            // Any positive W01 mass triggers this when no analysis exists, unlike the threshold of
            // 5 used in BuildSortFragmentResidual.
            if (CheckRuleU6(massw01))
                sb.AppendFormat(RecommendPart, "Führen Sie eine Sortieranalyse für Ihren Restmüll (gemischte Siedlungsabfälle) durch.");
            if (m_SortResidual.Performed)
            {
                if (CheckRuleU7("U_GlassPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Glasverpackungen des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
                if (CheckRuleU7("U_MetalPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Metallverpackungen des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
                if (CheckRuleU7("U_PaperPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Papier- und Kartonverpackungen des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
                // Styrofoam and plastic packaging are tested together, so one combined
                // recommendation covers both keys.
                if (CheckRuleU7("U_StyroPack", "U_PlasticPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Styropor- und Kunststoffverpackungen des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
                if (CheckRuleU7("U_Paper"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Papier des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
                if (CheckRuleU7("U_Biogenic"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Bioabfall des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");

                if (CheckRuleU8("P_Flammable", "P_Inflammable"))
                    sb.AppendFormat(RecommendPart, "Überprüfen Sie die Möglichkeit Ihren Restmüll (gemischte Siedlungsabfälle) als gemischte Gewerbeabfälle zu sammeln.");

                if (CheckRuleU7("U_Electro"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Elektro- und Elektronikaltgeräte, medizinische Abfälle, Batterien, sonstige gefährliche Abfälle des Restmülls (gemischte Siedlungsabfälle) ein, oder verbessern Sie diese.");
            }
            if (sb.Length > 0)
            {
                sbMain.AppendFormat(RecommendH2Part, "Restmüll (gemischte Siedlungsabfälle):");
                sbMain.Append(sb);
            }
        }
        /// <summary>
        /// Thermal recovery needs heat value at least 13 and fraction at most 30; 13 and 30 pass,
        /// 12.9 fails.
        /// </summary>
        private bool CheckRuleU1()
        {
            return m_SortResidual.HeatValue >= 13f && m_SortResidual.Fraction <= 30f;
        }
        /// <summary>
        /// True when all packaging keys together have no counted mass, including when none of their
        /// rows exist.
        /// </summary>
        private bool CheckRuleU5()
        {
            return GetMass("W05", "W06", "W07", "W09", "W11", "W13") <= 0f;
        }
        private bool CheckRuleU6(float massW01)
        {
            return !m_SortResidual.Performed && massW01 > 0f;
        }
        /// <summary>
        /// True when the analysis reports a positive separately collectable share for the combined
        /// keys; how that share is derived lies inside SortAnalysis.
        /// </summary>
        private bool CheckRuleU7(params string[] keys)
        {
            return m_SortResidual.CalcSepCollFraction(keys) > 0f;
        }
        /// <summary>
        /// A missing "ProcessWasteTotal" parameter row disables the rule; otherwise the summed sort
        /// fractions must strictly exceed its limit.
        /// </summary>
        private bool CheckRuleU8(params string[] keys)
        {
            ParameterData.HeatValueRow row = Program.Parameter.HeatValue.FindByHeatValueKey("ProcessWasteTotal");
            if (row == null)
                return false;
            return m_SortResidual.GetSortFractSum(keys) > row.Limit;
        }

        /// <summary>
        /// Production counterpart of the urban method, using W20 mass and the production analysis,
        /// with the same rule that the subheading appears only above content.
        /// </summary>
        private void BuildRecomendFragmentProd(StringBuilder sbMain)
        {
            // Gewerbeabfallgemisch
            StringBuilder sb = new StringBuilder();
            float massw20 = GetMass("W20");
            if (m_SortProduction.Performed)
            {
                if (CheckRuleP1())
                    sb.AppendFormat(RecommendPart, "Führen Sie Ihren gemischten Gewerbeabfall aus Produktion oder Dienstleistung einer thermischen Verwertung zu.");
                else
                    sb.AppendFormat(RecommendPart, "Führen Sie Ihren gemischten Gewerbeabfall aus Produktion oder Dienstleistung einer MVA/MBA zu.");
            }
            if (CheckRuleP7(massw20))
                sb.AppendFormat(RecommendPart, "Führen Sie eine Sortieranalyse für Ihren gemischten Gewerbeabfall aus Produktion oder Dienstleistung durch.");
            if (m_SortProduction.Performed)
            {
                // Each material rule passes the sort percentage, a fixed 20 percent limit and 5
                // percent of the separately collected mass of the matching waste key as mass
                // limit.
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Paper, 20f, GetMass("W14") * 0.05f))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Papier des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Wood, 20f, GetMass("W15") * 0.05f))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Holz des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Metal, 20f, GetMass("W17") * 0.05f))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Metalle des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Plastic, 20f, GetMass("W18") * 0.05f))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Kunststoff des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");

                if (CheckRuleP9("U_GlassPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung für die Fraktion Glasverpackungen des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_MetalPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Metallverpackungen des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_PaperPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Papier- und Kartonverpackungen des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_StyroPack", "U_PlasticPack"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Styropor- und Kunststoffverpackungen des gemischten Gewerbeabfalles aus Produktion oder Dienstleistung ein oder verbessern Sie diese.");
                if (CheckRuleP9("U_Paper"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Papier des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_Biogenic"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Bioabfall des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_Residual"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Restmüll des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");
                if (CheckRuleP9("U_Electro"))
                    sb.AppendFormat(RecommendPart, "Führen Sie eine getrennte Sammlung der Fraktion Elektro- und Elektronikaltgeräte, medizinische Abfälle, Batterien, sonstige gefährliche Abfälle des gemischten Gewerbeabfalls aus Produktion oder Dienstleistung ein, oder verbessern Sie diese.");

                // Added last, so it follows any separate-collection recommendations it refers to.
                if (CheckRuleP10())
                    sb.AppendFormat(RecommendPart, "Sie können Ihr Gewerbeabfallgemisch grundsätzlich in dieser Form (Zusammensetzung) sammeln. Beachten Sie ggf. die Empfehlungen zur getrennten Sammlung einzelner Fraktionen!");
            }
            if (sb.Length > 0)
            {
                sbMain.AppendFormat(RecommendH2Part, "Gewerbeabfallgemisch:");
                sbMain.Append(sb);
            }
        }
        /// <summary>
        /// Same thresholds as CheckRuleU1, applied to the production analysis.
        /// </summary>
        private bool CheckRuleP1()
        {
            return m_SortProduction.HeatValue >= 13f && m_SortProduction.Fraction <= 30f;
        }
        /// <summary>
        /// True only when a W01 row exists and is not applicable; a missing row gives false.
        /// </summary>
        private bool CheckRuleP5()
        {
            DocumentData.WasteRow row;
            row = m_Doc.Waste.FindByWasteKey("W01");
            if (row != null)
                return !row.IsApplicable();
            return false;
        }
        private bool CheckRuleP6()
        {
            return GetMass("W05", "W06", "W07", "W09", "W11", "W13") <= 0f;
        }
        /// <summary>
        /// Needs no analysis and a W20 mass strictly above 10.
        /// </summary>
        private bool CheckRuleP7(float massW20)
        {
            return !m_SortProduction.Performed && massW20 > 10f;
        }
        /// <summary>
        /// Both conditions are strict. Example: W20 mass 50, paper 30 percent, W14 mass 100: 30
        /// &gt; 20 and 50 * 30 / 100 = 15 &gt; 100 * 0.05 = 5, so true. With no W14 mass the mass
        /// limit is 0 and any positive share passes.
        /// </summary>
        private bool CheckRuleP8(float massW20, float percent, float limitPercent, float limitMass)
        {
            return percent > limitPercent && massW20 * percent / 100f > limitMass;
        }
        private bool CheckRuleP9(params string[] keys)
        {
            return m_SortProduction.CalcSepCollFraction(keys) > 0f;
        }
        /// <summary>
        /// Each check returns false on its own; all must pass. Heat value must be strictly above 13
        /// here, whereas CheckRuleP1 accepts exactly 13.
        /// </summary>
        private bool CheckRuleP10()
        {
            // At least one applicable row is required in each of the three key groups.
            if (GetIsApplicableCount("W01") < 1f)
                return false;
            if (GetIsApplicableCount("W05", "W06", "W07", "W09", "W11", "W13") < 1f)
                return false;
            if (GetIsApplicableCount("W14", "W15", "W17", "W18", "W21", "W16", "W19") < 1f)
                return false;
            if (m_SortProduction.HeatValue <= 13f)
                return false;
            if (m_SortProduction.Fraction >= 30f)
                return false;
            if (m_SortProduction.SepCollFraction > 0f)
                return false;
            // The sum of all municipal-type fractions in the production mixture must stay below
            // 30.
            if (m_SortProduction.GetSortFractSum("U_GlassPack", "U_MetalPack", "U_PaperPack", "U_StyroPack", "U_PlasticPack", "U_Paper", "U_Biogenic", "U_Residual", "U_Electro") >= 30f)
                return false;
            return true;
        }

        /// <summary>
        /// Writes the residual table into the given builder only when at least one row was
        /// produced; the table is followed by two line breaks.
        /// </summary>
        private void BuildSepCollectSectionUrban(StringBuilder sb)
        {
            StringBuilder sbMain = new StringBuilder();
            StringBuilder sbTabRows = new StringBuilder();
            bool bProd = BuildSepTableRowsResidual(sbTabRows) > 0;
            if (bProd)
            {
                sbMain.AppendFormat(SepCollectTablePart,
                    "des Restmülls (gemischte Siedlungsabfälle)",
                    sbTabRows.ToString());
                sbMain.AppendLine();
            }

            // Anhängen wenn was drinnen ist
            if (sbMain.Length > 0)
            {
                sb.AppendLine(sbMain.ToString());
            }
        }
        /// <summary>
        /// Production counterpart; its header phrase ends with a space before the unit text of the
        /// template.
        /// </summary>
        private void BuildSepCollectSectionProd(StringBuilder sb)
        {
            StringBuilder sbMain = new StringBuilder();
            StringBuilder sbTabRows = new StringBuilder();
            bool bProd = BuildSepTableRowsProduction(sbTabRows) > 0;
            if (bProd)
            {
                sbMain.AppendFormat(SepCollectTablePart,
                    "des Gewerbeabfallgemisches ",
                    sbTabRows.ToString());
                sbMain.AppendLine();
            }

            // Anhängen wenn was drinnen ist
            if (sbMain.Length > 0)
            {
                sb.AppendLine(sbMain.ToString());
            }
        }

        /// <summary>
        /// Returns the number of rows written; zero without an analysis, in which case the caller
        /// writes no table.
        /// </summary>
        private int BuildSepTableRowsResidual(StringBuilder sb)
        {
            int iOpus = 0;
            if (m_SortResidual.Performed)
            {
                iOpus += BuildSepTableRowResidual(sb, "U_GlassPack");
                iOpus += BuildSepTableRowResidual(sb, "U_MetalPack");
                iOpus += BuildSepTableRowResidual(sb, "U_PaperPack");
                iOpus += BuildSepTableRowResidual(sb, "U_StyroPack", "U_PlasticPack");
                iOpus += BuildSepTableRowResidual(sb, "U_Paper");
                iOpus += BuildSepTableRowResidual(sb, "U_Biogenic");
                iOpus += BuildSepTableRowResidual(sb, "U_Electro");
            }
            return iOpus;
        }
        /// <summary>
        /// Combines the given keys into one row: each key needs a parameter row with a positive
        /// limit, otherwise it is ignored entirely. The row is written only when the summed
        /// percentages exceed the summed limits, and the excess percentage is converted to tonnes
        /// of the W01 mass.
        /// </summary>
        private int BuildSepTableRowResidual(StringBuilder sb, params string[] keys)
        {
            float massw01, value, limit;
            string text;
            ParameterData.HeatValueRow row;

            massw01 = GetMass("W01");
            value = 0f;
            limit = 0f;
            text = string.Empty;
            foreach (string k in keys)
            {
                row = Program.Parameter.HeatValue.FindByHeatValueKey(k);
                if (row != null && row.Limit > 0f)
                {
                    // Reads the analysis column named by the key and casts it to float; the key
                    // must exist as a column in the sort data.
                    value += (float)m_SortResidual.Data[k];
                    limit += row.Limit;
                    if (text.Length > 0)
                        text += Environment.NewLine;
                    text += row.Description;
                }
            }

            // Example: styrofoam 4 with limit 1 and plastic 6 with limit 2 give value 10 over
            // limit 3; with a W01 mass of 20 the row shows (10 - 3) * 20 / 100 = 1.40 t under both
            // descriptions. If every key was ignored, 0 is not above 0 and no row appears.
            if (value > limit)
            {
                sb.AppendFormat(SepRowPart, text, (value - limit) * massw01 / 100f);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Writes the limit-based rows first, then up to four material rows whose conditions match
        /// the material recommendations, so the table lists the same fractions that were
        /// recommended.
        /// </summary>
        private int BuildSepTableRowsProduction(StringBuilder sb)
        {
            int iOpus = 0;
            if (m_SortProduction.Performed)
            {
                iOpus += BuildSepTableRowProduction(sb, "U_GlassPack");
                iOpus += BuildSepTableRowProduction(sb, "U_MetalPack");
                iOpus += BuildSepTableRowProduction(sb, "U_PaperPack");
                iOpus += BuildSepTableRowProduction(sb, "U_StyroPack", "U_PlasticPack");
                iOpus += BuildSepTableRowProduction(sb, "U_Paper");
                iOpus += BuildSepTableRowProduction(sb, "U_Biogenic");
                iOpus += BuildSepTableRowProduction(sb, "U_Residual");
                iOpus += BuildSepTableRowProduction(sb, "U_Electro");

                float massw20 = GetMass("W20");
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Paper, 20f, GetMass("W14") * 0.05f))
                {
                    // The amount is the share above 20 percent: paper 30 percent of a W20 mass of
                    // 50 gives (30 - 20) * 50 / 100 = 5 t, labelled with the W14 row names.
                    sb.AppendFormat(SepRowPart, GetNames("W14"), (m_SortProduction.Data.P_Paper - 20f) * massw20 / 100f);
                    iOpus++;
                }
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Wood, 20f, GetMass("W15") * 0.05f))
                {
                    sb.AppendFormat(SepRowPart, GetNames("W15"), (m_SortProduction.Data.P_Wood - 20f) * massw20 / 100f);
                    iOpus++;
                }
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Metal, 20f, GetMass("W17") * 0.05f))
                {
                    sb.AppendFormat(SepRowPart, GetNames("W17"), (m_SortProduction.Data.P_Metal - 20f) * massw20 / 100f);
                    iOpus++;
                }
                if (CheckRuleP8(massw20, m_SortProduction.Data.P_Plastic, 20f, GetMass("W18") * 0.05f))
                {
                    sb.AppendFormat(SepRowPart, GetNames("W18"), (m_SortProduction.Data.P_Plastic - 20f) * massw20 / 100f);
                    iOpus++;
                }
            }
            return iOpus;
        }
        /// <summary>
        /// Same calculation as BuildSepTableRowResidual, with the production analysis and the W20
        /// mass as reference.
        /// </summary>
        private int BuildSepTableRowProduction(StringBuilder sb, params string[] keys)
        {
            float massw20, value, limit;
            string text;
            ParameterData.HeatValueRow row;

            massw20 = GetMass("W20");
            value = 0f;
            limit = 0f;
            text = string.Empty;
            foreach (string k in keys)
            {
                row = Program.Parameter.HeatValue.FindByHeatValueKey(k);
                if (row != null && row.Limit > 0f)
                {
                    value += (float)m_SortProduction.Data[k];
                    limit += row.Limit;
                    if (text.Length > 0)
                        text += Environment.NewLine;
                    text += row.Description;
                }
            }

            if (value > limit)
            {
                sb.AppendFormat(SepRowPart, text, (value - limit) * massw20 / 100f);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Returns the saturation template as loaded, without formatting, when the analysis for the
        /// requested waste type was performed, and an empty string otherwise.
        /// </summary>
        internal string BuildSaturationText(bool isResidual)
        {
            if ((isResidual == true && m_SortResidual.Performed) || (isResidual == false && m_SortProduction.Performed))
                return m_FragSaturationText;
            return string.Empty;
        }
    }
}
