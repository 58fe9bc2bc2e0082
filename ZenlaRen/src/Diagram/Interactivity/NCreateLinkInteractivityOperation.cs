/*
 * Draws the rubber-band preview of a link while it is being created: a line from the start hit
 * point to the current point, a filled dot at the start and a filled arrowhead at the end.
 * Painting happens only while the operation is active. GetCurBounds gives the area the preview
 * spans, clipped to the control's client rectangle.
 */
using System.Drawing;
using ZenlaRen.Geometry;
using System.Drawing.Drawing2D;
using System;

namespace ZenlaRen.Diagram.Interactivity
{
	internal class NCreateLinkInteractivityOperation : NInteractivityOperation
	{
		[NonSerialized]
		internal PointF m_CurPoint;
		[NonSerialized]
		internal ZenlaRen.Geometry.NGRectangle m_CurBounds;

		public NCreateLinkInteractivityOperation() : base()
		{}
		
		public override void Paint(RenderPass pass, Graphics g)
		{
			if (!m_bActive)
				return;

			try
			{
				Pen lkPen = new Pen(Color.Black, 1.0f );
				Brush lkBrush = new SolidBrush(Color.Black);
				// Draw the temporary link
				g.DrawLine(lkPen, m_StartHit.m_ptMouse, this.m_CurPoint);
			
				// Draw a small circle at the start of the new link
				RectangleF rcStart = new RectangleF(m_StartHit.m_ptMouse.X-2, m_StartHit.m_ptMouse.Y-2, 4, 4);
				g.DrawEllipse(lkPen, rcStart);
				g.FillEllipse(lkBrush, rcStart); // Fill it.

				// Draw a small arrow at the end of the new link
				float dir = (float)Math.Atan2(m_CurPoint.Y - m_StartHit.m_ptMouse.Y, m_CurPoint.X - m_StartHit.m_ptMouse.X);
				float size = 4;
				float angle = (float)(3*Math.PI/4); 
				PointF[] points = new PointF[3];
				points[0] = new PointF( m_CurPoint.X + (float)Math.Cos(dir+angle)*size, m_CurPoint.Y + (float)Math.Sin(dir+angle)*size);
				points[1] = m_CurPoint;
				points[2] = new PointF( m_CurPoint.X + (float)Math.Cos(dir-angle)*size, m_CurPoint.Y + (float)Math.Sin(dir-angle)*size);
				GraphicsPath path = new GraphicsPath();
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
				path.AddLine(points[2], points[0]);
				g.DrawPath(lkPen, path);
				g.FillPath(lkBrush, path); // Fill it.
				
				// Dispose resources.
				lkPen.Dispose();
				lkBrush.Dispose();
			}
			catch( Exception )
			{
			}
		}

		internal PointF GetCurPoint()
		{
			return m_CurHit.m_ptMouse;
		}

		internal ZenlaRen.Geometry.NGRectangle GetCurBounds()
		{
			// The rectangle spans the start and current mouse points, is clipped to the client
			// area, then grows by 3 on every side.
			ZenlaRen.Geometry.NGRectangle rcg = new ZenlaRen.Geometry.NGRectangle(m_StartHit.m_ptMouse, m_CurHit.m_ptMouse);
			rcg.RectF = RectangleF.Intersect( (RectangleF)m_InnerControl.ClientRectangle, rcg.RectF );	
			rcg.Inflate( 3, 3 );
			return rcg;
		}
	}
}
