/*
 * Builds the outline of a left-pointing triangle inside the model-view rectangle, using its two
 * right corners and the midpoint of its left edge. The constructor creates the path once, and each
 * rebuild resets and refills that same path.
 */
namespace ZenlaRen.Diagram.Connectors
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using ZenlaRen.Graphics2D;
	using ZenlaRen.Utility;
	using ZenlaRen.Diagram;
	using ZenlaRen.Diagram.Anchors;
	using ZenlaRen.Diagram.Devices;
	using ZenlaRen.Geometry;

	[Serializable()]
	internal class NArrowConnector : NConnectorBase
	{
		
	#region Constructors
		public NArrowConnector()
		{
			m_Path = new System.Drawing.Drawing2D.GraphicsPath();
		}
	#endregion
		#region Methods
	#region Overriden Methods

		public override void CreatePathsInModelView()
		{
			PointF[] rect = new PointF[3];
			rect[0] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Top);
			rect[1] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Bottom);
			// The tip sits at the left edge, halfway down; closing the figure adds the third side
			// back to the top-right corner.
			rect[2] = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top + m_ModelViewRect.Height / 2);

			m_Path.Reset();
			m_Path.AddLines(rect);
			m_Path.CloseAllFigures();
		}
	#endregion
	#endregion
	}
}
