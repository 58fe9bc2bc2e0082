/*
 * Draws a link as a smooth curve through its view points instead of straight segments.
 * RecreatePath rebuilds the shared link path from those points, and Paint draws that path for the
 * appearance and shadow render passes.
 */
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Links
{
	internal class NLinkSpline : NLinkPolyline
	{
		#region Constructors

		public				NLinkSpline()
		{

		}

		#endregion

		#region Line Style Conversion

		public	override bool	CanConvertTo(LineLinkStyle style)
		{
			// A spline can take whatever conversions the polyline base allows, and it can also
			// turn back into a polyline.
			if(base.CanConvertTo(style)) 
				return true;

			if(style == LineLinkStyle.Polyline)
				return true;
			
			return false;
		}

		#endregion

		#region Rendering

		public	override void	RecreatePath()
		{
			m_Link.m_Path.Reset();
			// AddCurve draws a cardinal spline that passes through every view point, so the points
			// stay on the line.
			m_Link.m_Path.AddCurve((PointF[])m_Link.m_Points.m_ViewPoints.ToArray(typeof(PointF)));
		}
		public	override void	Paint(RenderPass pass, 
											ZenlaRenGraphicsDeviceGDI device)
		{
			// Any other render pass draws nothing for this link.
			switch (pass)
			{
				case RenderPass.Appearance:
					device.PathLine.Render(m_Link.m_Path);
					break;
			
				case RenderPass.Shadow:
					device.PathLine.RenderShadow(m_Link.m_Path, m_Link.m_LineProps);
					break;
			}
		}

		#endregion
	}
}
