namespace Wastecheck
{
    /// <summary>
    /// Klasse zur Erstellung von Diagrammen.
    /// </summary>
    public class ChartControl : Nevron.NChart.NChartControl
	{
		/// <summary>
        /// Initialisiert eine neue Instanz der ChartControl-Klasse. 
        /// </summary>
		public ChartControl() :
				base("00000000-0000-0000-0000-000000000000")
		{
		}
	}
}
