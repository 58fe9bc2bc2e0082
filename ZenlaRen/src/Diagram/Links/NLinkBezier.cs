using System;
using System.Collections;
using System.Drawing;

using ZenlaRen.Diagram;

namespace ZenlaRen.Diagram.Links
{
	/// <summary>
	/// NLinkBezier allow to transform link to bezier curve.<p></p>
	/// Restrictions: when link has not exactly 2 connections, this 
	/// transformation is impossible.
	/// </summary>
	internal class NLinkBezier : NLinkBase
	{
		/// <summary>
		/// Create instance
		/// </summary>
		public NLinkBezier() : base()
		{
		}
		/// <summary>
		/// Recreate bezier curve
		/// </summary>
		public override void RecreatePath()
		{
			// The path is rebuilt from scratch, so the four view points must already hold their
			// final positions; SetLocation relies on this by not rebuilding per point.
			m_Link.m_Path.Reset();
		
			// Points 0 and 3 are the end points and 1 and 2 the control points; a link with fewer
			// than four view points cannot be drawn this way.
			m_Link.m_Path.AddBezier( 
				m_Link.m_Points.GetView(0), 
				m_Link.m_Points.GetView(1),
				m_Link.m_Points.GetView(2), 
				m_Link.m_Points.GetView(3)  );
		}
		/// <summary>
		/// Return directional point for link path
		/// </summary>
		/// <param name="id">point id</param>
		/// <returns>directional point to set to curve properties</returns>
		public override PointF GetDirectionalPoint(Guid id)
		{
			// Any id other than the "from" connector, including an unknown one, gets the second
			// control point.
			if (id == m_Link.m_ConnectorFromId)
			{
				return m_Link.m_Points.GetView(1);
			}
			else
			{
				return m_Link.m_Points.GetView(2);
			}
		}
		/// <summary>
		/// Return needed point count
		/// </summary>
		/// <param name="bRecurrentLink">true, if checked link is recurrent</param>
		/// <returns>needed point count: 4</returns>
		public override int GetInitialPointCount(bool bRecurrentLink)
		{
			// The count is fixed at two end points plus two control points, whether or not the
			// link is recurrent.
			return 4;
		}
		/// <summary>
		/// Get coordinates of initial points for intermediate curve points
		/// </summary>
		/// <param name="index">index of point</param>
		/// <param name="shapeFrom">"from" shape</param>
		/// <param name="shapeTo">"to" shape</param>
		/// <returns>coordinates of initial point</returns>
		/// <remarks>for not intermediate points call "base" method</remarks>
		public override PointF GetInitialPoint(int index, NNode shapeFrom, NNode shapeTo)
		{
			// Only the two control points are calculated here
			if ((index != 1) && (index != 2))
				return base.GetInitialPoint(index, shapeFrom, shapeTo);

			PointF	sp;
			PointF	ep;

			if (shapeFrom == null) {
				sp = GetFromPoint();
			} else {
				sp = shapeFrom.m_Bounds.m_View.GetCenterPoint();
			}
			if (shapeTo == null) {
				ep = GetToPoint();
			} else {
				ep = shapeTo.m_Bounds.m_View.GetCenterPoint();
			}

			// The control points sit on two rays from the start point, turned 30 degrees either
			// side of the start-to-end direction.
			SizeF dist = new SizeF(ep.X - sp.X, ep.Y - sp.Y);
			float angle = (float)Math.Atan2(dist.Height ,dist.Width);
			float delta = (float)Math.PI / 6; 
			
			float length = (float)Math.Sqrt(Math.Pow(dist.Width,2) + Math.Pow(dist.Height,2));
			// Dividing by 2*cos(30 deg) puts each control point at the apex of an isosceles
			// triangle over the link, equally far from both ends. Example: a 100-unit link gives a
			// radius of about 57.7.
			float radius = length / ((float)Math.Cos(delta) * 2);
			float newAngle;

			switch(index) { 
					// Define initial positions of control points for bezier
				case 1:	// Center 1
					newAngle = angle + delta;
					return new PointF(sp.X + (float)(radius * Math.Cos(newAngle)), sp.Y + (float)(radius * Math.Sin(newAngle)) );
				
				case 2:	// Center 2
					newAngle = angle - delta;
					return new PointF(sp.X + (float)(radius * Math.Cos(newAngle)), sp.Y + (float)(radius * Math.Sin(newAngle)) );
				
				// Unreachable, because only indexes 1 and 2 get past the guard above.
				default:
					return new PointF(0,0);
			}
		}
		//----------------------------------------------------
		/// <summary>
		/// test if it possible to change style of the link from Bezier to another
		/// </summary>
		/// <param name="style">LineLinkStyle to check</param>
		/// <returns>true if transformation Bezier->specified style is possible, false - 
		/// if it is impossible
		/// </returns>
		public override bool CanConvertTo(LineLinkStyle style)
		{
			// Styles the base class accepts stay convertible; Bezier itself adds only Polyline and
			// Spline.
			if (base.CanConvertTo(style))
				return true;
			
				// From Bezier 
			if (style == LineLinkStyle.Polyline)			
			{
				return true; 
			}
			if (style == LineLinkStyle.Spline)
			{
				return true; 
			}
			return false; 

		}

		/// <summary>
		/// Paint link:<p></p>
		/// 1. For appearance<p></p>
		/// 2. For shadow
		/// </summary>
		/// <param name="pass">RenderPass type: Appearance, Shadow</param>
		/// <param name="device">Device to paint link with</param>
		public override void Paint(RenderPass pass, ZenlaRen.Graphics2D.ZenlaRenGraphicsDeviceGDI device)
		{
			switch(pass)
			{
				case RenderPass.Appearance:
					// Paint link
					device.PathLine.Render(m_Link.m_Path);
					break;

				case RenderPass.Shadow:
					// Paint link shadow
					device.PathLine.RenderShadow(m_Link.m_Path, m_Link.m_LineProps);
					break;

				default:
					// Do nothing
					break;
			}
		}

		/// <summary>
		/// Gripper indexes count control points only, so index 0 maps to view point 1.
		/// </summary>
		internal override void SetLocation(int nIndex, PointF pt)
		{
			// 1st controlpoint means 2nd point of bezier curve
			m_Link.m_Points.SetView(nIndex + 1, pt);
			// DON'T recreate into NDocument - will recreate after assigning all points
		}

		// internal & protected
		internal override ArrayList GetPoints()
		{
			ArrayList points = new ArrayList();
			PointF pt = new PointF();

			// skip the 1st and last points
			for (int i = 1; i < m_Link.m_Points.Count - 1; i++) 
			{
				// Only the control points are returned; the end points at index 0 and Count-1 are
				// left out.
				pt = (PointF)((ArrayList)m_Link.m_Points.m_ViewPoints)[i];
				points.Add(pt);
			}
			return points;
		}

		internal override bool IsBasePoint(int nIndexOfGripper)
		{
			return false; //bezier
		}
	}
}
