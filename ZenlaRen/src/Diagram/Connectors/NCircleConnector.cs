/*
 * Draws a connector end as an ellipse that fills the model view rectangle; the base class then
 * places and sizes it.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;

namespace ZenlaRen.Diagram.Connectors 
{
	internal class NCircleConnector : NConnectorBase
	{
		#region Constructors

		public	NCircleConnector()
		{
			m_Path = new GraphicsPath();
		}
		
		#endregion
	
		#region Protected Section

		public	override void	CreatePathsInModelView()
		{
			// The path is cleared first, so each rebuild starts from an empty path.
			m_Path.Reset();
			m_Path.AddEllipse(m_ModelViewRect);
		}
		
		#endregion
	}
}
