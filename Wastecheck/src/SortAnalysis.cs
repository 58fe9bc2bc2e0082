/*
 * Derives figures from one sort-analysis row: a weighted heat value, the share of biogenic and
 * non-combustible fractions, the excess over per-fraction limits, the production-waste total and a
 * saturation table. The constructor computes each figure once and stores it in a field, so the
 * properties return snapshots that are not updated if the row changes later. Only Data and
 * Performed read the row live. Per-key weights (NumValue) and limits (Limit) come from the
 * HeatValue parameter table, which is looked up by the row's column names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Wastecheck
{
    internal class SortAnalysis
    {
        #region Felder

        private DocumentData      m_Doc;
        private DocumentData.SortV2Row m_SortData;
        /// <summary>
        /// Parameter rows keyed by the same names as the sort columns; they supply NumValue weights
        /// and Limit values.
        /// </summary>
        private ParameterData.HeatValueDataTable m_hv;
        private List<SaturationItem> m_SaturationData;

        /// <summary>
        /// When true, the U_Residual excess is left out of SepCollFraction.
        /// </summary>
        private bool m_IsResidual;
        private float m_HeatValue = 0f;
        private float m_Fraction = 0f;
        private float m_SepCollFraction = 0f;
        private float m_ProductionWaste = 0f;

        // Sortierdaten, für die der Heizwert berechnet werden soll
        private string[] SortFraktionKeys = new[]
        {
            "U_GlassPack",   
            "U_MetalPack",   
            "U_PaperPack",   
            "U_StyroPack",   
            "U_PlasticPack", 
            "U_Paper",       
            "U_Biogenic",    
            "U_Residual",    
            "U_Electro",    
            "P_Plastic",     
            "P_PlasticComp", 
            "P_Paper",       
            "P_Wood",        
            "P_Textile",     
            "P_Metal",       
            "P_Flammable",   
            "P_Inflammable", 
            "Remain"
        };

        #endregion 

        #region Konstruktoren, Dekonstruktoren
        // =========================================================================

        public SortAnalysis(DocumentData.SortV2Row data, bool isResidual)
        {
            m_Doc         = Program.Document;
            m_SortData    = data;
            m_hv          = Program.Parameter.HeatValue;
            m_IsResidual  = isResidual;
            // Must run before CreateSaturationData, which starts from the HeatValue property;
            // called earlier it would start from 0.
            m_HeatValue   = ClacHeatValue();
            m_Fraction    = CalcFraction();
            m_SepCollFraction = CalcSepCollFraction();
            m_ProductionWaste = CalcProductionWaste();
            m_SaturationData  = CreateSaturationData();
        }

        #endregion Konstruktoren

        #region Eigenschaften
        // =========================================================================

        public DocumentData.SortV2Row Data
        {
            get { return m_SortData; }
        }

        public List<SaturationItem> SaturationData
        {
            get { return m_SaturationData; }
        }

        public bool Performed
        {
            get { return m_SortData.Performed; }
        }

        public float HeatValue
        {
            get { return m_HeatValue; }
        }

        public float Fraction
        {
            get { return m_Fraction; }
        }

        public float SepCollFraction
        {
            get { return m_SepCollFraction; }
        }

        public float ProductionWaste
        {
            get { return m_ProductionWaste; }
        }

        #endregion Eigenschaften

        #region Public-Methoden
        // =========================================================================

        /// <summary>
        /// Ermittelt, um wie viel die Sortieranteile der übergebenen Fraktionen mit Grenzwert
        /// die Summe ihrer Grenzwerte überschreiten.
        /// </summary>
        /// <returns>Überschreitung, mindestens 0</returns>
        public float CalcSepCollFraction(params string[] keys)
        {
            float sortPercent  = 0f;
            float permitPerSum = 0f;

            // A key with no parameter row or a Limit of 0 or less adds nothing to either sum. With
            // no keys, or with every key skipped, the result is 0.
            foreach (string key in keys)
            {
                ParameterData.HeatValueRow R = m_hv.FindByHeatValueKey(key);
                if (R != null)
                {
                    if (R.Limit > 0)
                    {
                        sortPercent += (float)m_SortData[key];
                        permitPerSum += R.Limit;
                    }
                }
            }
            // Keys passed together are pooled, so one under its limit offsets another over it. For
            // example, 3 and 5 percent against limits 2 and 4 gives 8 - 6 = 2.
            float perc = sortPercent - permitPerSum;
            return perc > 0 ? perc : 0f;
        }

        /// <summary>
        /// Holt die Summe der Sortierdaten nach den übergebenen Schlüsseln aus der DocumentData.
        /// </summary>
        /// <param name="keys">Liste der Spaltenbezeichner</param>
        /// <returns>Wert</returns>
        public float GetSortFractSum(params string[] keys)
        {
            float sum = 0f;
            // Keys are not checked against the parameters; each must be a column of the row, or
            // the DataRow indexer throws.
            foreach (string key in keys)
                sum += (float)m_SortData[key];
            return sum;
        }

        #endregion Public-Methoden

        #region Private-Methoden
        // =========================================================================

        /// <summary>
        /// Berechnet die Summe der Mass % der vorhandenen Fraktionen dividiert durch 
        /// 100 (da Mass% 0 - 100% und Heizwert in kWh-Klasse 1-18).
        /// </summary>
        private float ClacHeatValue()
        {
            float sum = 0f;
            // Each key here must have a parameter row, because NumValue is read from the lookup
            // result without a null check.
            foreach (string key in SortFraktionKeys)
                sum += (float)m_SortData[key] * m_hv.FindByHeatValueKey(key).NumValue;

            // For example, 40 % with NumValue 10 and 60 % with NumValue 5 gives (400 + 300) / 100
            // = 7.
            return sum / 100f;
        }

        /// <summary>
        /// Ermittelt den Anteil der biogenen und potentiell wasserlöslichen Fraktionen
        /// an den Gesamtrestabfällen gemäß UBA und Bekanntmachung Mechanisch-Biologischer Abfallbehandlungsanlagen nach
        /// der Gewerbeabfallverordnung §3 Abs. 2 Nr. 3 Satz 1 [(1) Bioabfälle, (2) Verpackungen, (3) Glas, (4) Metalle,
        /// (5) Elektrogeräte, (6) brennbare (brennb), (7) nicht brennbare Stoffe (nbrennb)] 
        /// </summary>
        private float CalcFraction()
        {
            float sum = 0f;
            
            sum += m_SortData.U_Biogenic;     // (1)
            sum += m_SortData.U_GlassPack;    // (3)
            sum += m_SortData.U_Electro;      // (5)

            // nicht brennbare Stoffe
            sum += m_SortData.P_Inflammable;  // (7)

            // Metalle
            sum += m_SortData.U_MetalPack;    // (4)
            sum += m_SortData.P_Metal;        // (4)

            // Expresses the sum relative to the mass not counted as Remain. For example, a sum of
            // 30 with Remain 40 gives 30 / 60 * 100 = 50.
            sum /= 100f - m_SortData.Remain;
            sum *= 100f;
            return sum;
        }

        private float CalcSepCollFraction()
        {
            // Each group is clamped at 0 separately, so a group under its limit does not reduce
            // another group's excess.
            float sum = 0;

            sum += CalcSepCollFraction("U_GlassPack");      // Glas
            sum += CalcSepCollFraction("U_MetalPack");      // Metall
            sum += CalcSepCollFraction("U_PaperPack");      // Karton/Papier-Verpackungen
            // Styrofoam and plastic packaging share one pooled limit check.
            sum += CalcSepCollFraction("U_StyroPack", "U_PlasticPack"); // Kunststoff
            sum += CalcSepCollFraction("U_Paper");          // Papier/Karton ohne Verkappung
            sum += CalcSepCollFraction("U_Biogenic");       // Bioabfälle
            if (!m_IsResidual)
                sum += CalcSepCollFraction("U_Residual");   // Rest
            sum += CalcSepCollFraction("U_Electro");        // Elektrogeräte

            return sum;
        }

        /// <summary>
        /// Ermittelt die Summe der Production-Waste-Fraktionen.
        /// </summary>
        /// <seealso cref="Data"/>
        private float CalcProductionWaste()
        {
            // P_Metal and P_Inflammable are also counted in Fraction; the two results overlap.
            float sum = 0;

            sum += m_SortData.P_Plastic;       // AS 20-01-39
            sum += m_SortData.P_PlasticComp;   // AS 20-01-39
            sum += m_SortData.P_Paper;         // AS 20-01-01
            sum += m_SortData.P_Wood;          // AS 20-01-38
            sum += m_SortData.P_Textile;       // AS 20-01-11, 20-01-33
            sum += m_SortData.P_Metal;         // AS 20-01-40
            sum += m_SortData.P_Flammable;     // AS 20-01-99
            sum += m_SortData.P_Inflammable;   // AS 20-01-37, 20-01-49, 20-01-95, 20-01-99 

            return sum;
        }

        #endregion //Private-Methoden

        #region Sättigungsmodell
        // =========================================================================

        public class SaturationItem
        {
            /// <summary>
            /// Holds one parameter key, or several joined with "+" when they share a NumValue.
            /// </summary>
            public string Fraction = string.Empty;
            /// <summary>
            /// Remaining mass share on a 0..1 scale, taken before this item's keys are removed.
            /// </summary>
            public float SumMassPercent;
            /// <summary>
            /// Heat value of the remaining mix, i.e. the remaining weighted sum divided by the
            /// remaining share.
            /// </summary>
            public float HeatValue;
        }

        private List<SaturationItem> CreateSaturationData()
        {
            List<SaturationItem> leist = new List<SaturationItem>();
            
            // Starts with the whole mix, a share of 1 carrying the full HeatValue.
            float fraction = 1f;
            float heizwertZweiUndDrei = HeatValue;
            float antNeuTestLetzte = -1f;
            SaturationItem item = null;

            // Rows are taken in ascending NumValue order, so the lowest-valued fractions are
            // removed first.
            foreach (System.Data.DataRow row in m_hv.Select("NumValue >= 0", "NumValue"))
            {
                ParameterData.HeatValueRow hv = (ParameterData.HeatValueRow)row;

                if (!m_SortData.Table.Columns.Contains(hv.HeatValueKey))
                    continue;

                // Converts the percent column to a 0..1 share so it matches fraction.
                float massPercent = (float)m_SortData[hv.HeatValueKey]/100;
                
                // Absent fractions produce no item and do not change antNeuTestLetzte, so equal
                // values on either side of a skipped key still merge.
                if (massPercent <= 0)
                    continue;

                // A new item starts only when NumValue differs from the previous processed key;
                // consecutive keys with the same NumValue extend the current item.
                if (item == null || antNeuTestLetzte != hv.NumValue)
                {
                    // Zeile mit dem neuen massPercent anlegen
                    item = new SaturationItem();
                    item.Fraction = hv.HeatValueKey;
                    item.SumMassPercent = fraction;
                    // Records the state before this key is removed. For example, with HeatValue 7,
                    // A (NumValue 5, 60 %) and B (NumValue 10, 40 %): A gets share 1 and value 7.
                    // The remainder is then 0.4 and 4, so B gets share 0.4 and value 10.
                    item.HeatValue = heizwertZweiUndDrei/fraction;
                    leist.Add(item);
                }
                else 
                {
                    // keine neue Zeile, nur die Formel um einen ANteil erweitern
                    item.Fraction = item.Fraction +"+"+ hv.HeatValueKey;
                }
               
                // Diagnostic output of the intermediate values for each processed key; it does not
                // affect the result.
                Trace.WriteLine(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", 	hv.HeatValueKey, hv.NumValue, massPercent,
                    fraction, hv.NumValue*massPercent, heizwertZweiUndDrei, heizwertZweiUndDrei/fraction));
                
                antNeuTestLetzte = hv.NumValue;

                // Removes this key's share and heat contribution so the next item describes the
                // remaining mix.
                fraction -= massPercent;
                heizwertZweiUndDrei -= hv.NumValue*massPercent;
            }  

            return leist;
        }

        #endregion Sättigungsmodell
    }
}
