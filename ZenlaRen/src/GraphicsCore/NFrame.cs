/*
 * Builds the paths that frames are drawn along and paints two kinds of frame around a rectangle.
 * CreateRoundRectPath is the shared path builder: the standard frame uses it indirectly through
 * plain rectangles, and the image frame uses it for its outer and inner outlines. For the standard
 * frame, FrameWidth and the drawing in RenderForeground step inward in the same order (border,
 * outer bevel, gap, inner bevel), so the content rectangle starts exactly where the drawing ends.
 * For the image frame, GetOuterRect, GetInnerRect and the path helpers are chained the same way by
 * GetContentPath, RenderBackground and RenderForeground, so the content area matches the ring's
 * hole.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.Standard;

namespace ZenlaRen.GraphicsCore
{
	/// <summary>
	/// A frame drawn around a rectangle. The background renderer fills the frame's content path
	/// and calls RenderBackground before and RenderForeground after the content.
	/// </summary>
	[Serializable]
	public abstract class NFrame
	{
		/// <summary>The area inside the frame, where the content is drawn.</summary>
		internal abstract GraphicsPath GetContentPath(RectangleF rect);

		/// <summary>Draws the parts of the frame that lie under the content.</summary>
		internal abstract void RenderBackground(Graphics g, RectangleF rect);

		/// <summary>Draws the parts of the frame that lie over the content.</summary>
		internal abstract void RenderForeground(Graphics g, RectangleF rect);

		/// <summary>A rectangle path with rounded corners (radius 0 gives a plain rectangle).</summary>
		internal static GraphicsPath CreateRoundRectPath(RectangleF rect, float rx, float ry)
		{
			GraphicsPath path = new GraphicsPath();
			// Radii larger than half a side are cut down to it; for a 40×20 rectangle asked for
			// 30, rx becomes 20 and ry 10, which gives half-ellipse ends.
			rx = Math.Min(rx, rect.Width / 2);
			ry = Math.Min(ry, rect.Height / 2);
			// A zero radius or an empty rectangle falls back to a plain rectangle path; this is
			// how callers ask for square corners.
			if (rx <= 0 || ry <= 0 || rect.Width <= 0 || rect.Height <= 0)
			{
				path.AddRectangle(rect);
				return path;
			}
			// The four corner arcs run clockwise from the top-left corner; GDI+ joins them with
			// the straight edges, and CloseFigure adds the last left edge.
			path.AddArc(rect.Left, rect.Top, 2 * rx, 2 * ry, 180, 90);
			path.AddArc(rect.Right - 2 * rx, rect.Top, 2 * rx, 2 * ry, 270, 90);
			path.AddArc(rect.Right - 2 * rx, rect.Bottom - 2 * ry, 2 * rx, 2 * ry, 0, 90);
			path.AddArc(rect.Left, rect.Bottom - 2 * ry, 2 * rx, 2 * ry, 90, 90);
			path.CloseFigure();
			return path;
		}
	}

	/// <summary>
	/// A frame of a border line and an outer and an inner bevel with a gap between them.
	/// </summary>
	[Serializable]
	public abstract class NStandardFrameBase : NFrame
	{
		internal NLineProperties m_Border;
		internal FrameBevelStyle m_nOuterStyle = FrameBevelStyle.None;
		internal FrameBevelStyle m_nInnerStyle = FrameBevelStyle.None;
		internal int m_nBevelWidth = 1;
		internal int m_nBevelDistance = 0;
		internal Color m_InnerLight = SystemColors.Control;
		internal Color m_InnerDark = SystemColors.ControlDarkDark;
		internal Color m_OuterLight = SystemColors.ControlLightLight;
		internal Color m_OuterDark = SystemColors.ControlDark;
		internal Color m_BevelDistanceColor = SystemColors.ControlDark;

		public abstract object Clone();

		/// <summary>
		/// Copies every setting from frame; m_Border is taken through its Clone, with null staying
		/// null, instead of sharing the reference.
		/// </summary>
		public void InitFromFrameProperties(NStandardFrameBase frame)
		{
			m_Border = frame.m_Border == null ? null : (NLineProperties)frame.m_Border.Clone();
			m_nOuterStyle = frame.m_nOuterStyle;
			m_nInnerStyle = frame.m_nInnerStyle;
			m_nBevelWidth = frame.m_nBevelWidth;
			m_nBevelDistance = frame.m_nBevelDistance;
			m_InnerLight = frame.m_InnerLight;
			m_InnerDark = frame.m_InnerDark;
			m_OuterLight = frame.m_OuterLight;
			m_OuterDark = frame.m_OuterDark;
			m_BevelDistanceColor = frame.m_BevelDistanceColor;
		}

		int BorderWidth
		{
			// Having no border and a negative width both count as 0.
			get { return m_Border == null ? 0 : Math.Max(0, m_Border.m_nWidth); }
		}

		int BevelWidth(FrameBevelStyle style)
		{
			return style == FrameBevelStyle.None ? 0 : m_nBevelWidth;
		}

		/// <summary>Total width of border, bevels and gap.</summary>
		internal int FrameWidth
		{
			get
			{
				// A bevel of style None takes no space, and the gap between the bevels is counted
				// only when both are present; for example border 2, two bevels of width 3 and gap
				// 4 give 2 + 3 + 3 + 4 = 12.
				int width = BorderWidth + BevelWidth(m_nOuterStyle) + BevelWidth(m_nInnerStyle);
				if (m_nOuterStyle != FrameBevelStyle.None && m_nInnerStyle != FrameBevelStyle.None)
					width += m_nBevelDistance;
				return width;
			}
		}

		internal override GraphicsPath GetContentPath(RectangleF rect)
		{
			RectangleF content = rect;
			// The content rectangle is shrunk by FrameWidth on every side; with a width of 12, a
			// frame at 0,0,100,60 leaves 12,12,76,36.
			content.Inflate(-FrameWidth, -FrameWidth);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(content);
			return path;
		}

		/// <summary>
		/// The standard frame has nothing to draw below the content.
		/// </summary>
		internal override void RenderBackground(Graphics g, RectangleF rect)
		{
		}

		internal override void RenderForeground(Graphics g, RectangleF rect)
		{
			RectangleF r = rect;
			int border = BorderWidth;
			if (border > 0)
			{
				using (Pen pen = m_Border.CreatePen(1))
				{
					pen.Alignment = PenAlignment.Inset;
					// Width − 1 and Height − 1 keep the right and bottom edges on the last pixel
					// inside r.
					g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
				}
				// Each stage shrinks r by the width it drew, so the next stage starts just inside
				// it.
				r.Inflate(-border, -border);
			}

			r = DrawBevel(g, r, m_nOuterStyle, m_OuterLight, m_OuterDark);

			// This uses the same condition as FrameWidth, with an added check that the gap is
			// positive so no zero-width pen is drawn.
			if (m_nOuterStyle != FrameBevelStyle.None && m_nInnerStyle != FrameBevelStyle.None && m_nBevelDistance > 0)
			{
				using (Pen pen = new Pen(m_BevelDistanceColor, m_nBevelDistance))
				{
					pen.Alignment = PenAlignment.Inset;
					g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
				}
				r.Inflate(-m_nBevelDistance, -m_nBevelDistance);
			}

			DrawBevel(g, r, m_nInnerStyle, m_InnerLight, m_InnerDark);
		}

		/// <summary>Draws a raised (light top-left) or sunken (dark top-left) bevel and returns the rectangle inside it.</summary>
		RectangleF DrawBevel(Graphics g, RectangleF r, FrameBevelStyle style, Color light, Color dark)
		{
			if (style == FrameBevelStyle.None)
				return r;

			Color topLeft = style == FrameBevelStyle.Raised ? light : dark;
			Color bottomRight = style == FrameBevelStyle.Raised ? dark : light;
			using (Pen penTopLeft = new Pen(topLeft), penBottomRight = new Pen(bottomRight))
			{
				// The bevel is drawn as m_nBevelWidth concentric one-pixel rectangles, each one
				// pixel further in.
				for (int i = 0; i < m_nBevelWidth; i++)
				{
					float left = r.Left + i, top = r.Top + i, right = r.Right - 1 - i, bottom = r.Bottom - 1 - i;
					g.DrawLine(penTopLeft, left, top, right, top);
					g.DrawLine(penTopLeft, left, top, left, bottom);
					g.DrawLine(penBottomRight, right, top, right, bottom);
					g.DrawLine(penBottomRight, left, bottom, right, bottom);
				}
			}
			r.Inflate(-m_nBevelWidth, -m_nBevelWidth);
			return r;
		}
	}

	/// <summary>
	/// A frame drawn as a filled ring ("tubes" on each side with rounded corners), with an outer
	/// shadow, a light bevel and border lines.
	/// </summary>
	[Serializable]
	public abstract class NImageFrameBase : NFrame
	{
		internal ImageFrameType m_nType;
		internal int m_nLightEffectSize;
		internal float m_fTopCornersHeight;
		internal float m_fBottomCornersHeight;
		internal float m_fLeftCornersWidth;
		internal float m_fRightCornersWidth;
		internal float m_fLeftTubeSize;
		internal float m_fTopTubeSize;
		internal float m_fRightTubeSize;
		internal float m_fBottomTubeSize;
		internal float m_fOuterEdgePercent;
		internal float m_fInnerEdgePercent;
		internal Color m_LightColor;
		internal Color m_ShadowColor;
		internal Color m_BackgroundColor;
		internal NShadow m_Shadow;
		internal NFillEffect m_FillEffect;
		internal NLineProperties m_Border;
		internal NLineProperties m_BorderDark;
		internal NLineProperties m_BorderLight;

		public abstract object Clone();

		public void InitFromFrameProperties(NImageFrameBase frame)
		{
			m_nType = frame.m_nType;
			m_nLightEffectSize = frame.m_nLightEffectSize;
			m_fTopCornersHeight = frame.m_fTopCornersHeight;
			m_fBottomCornersHeight = frame.m_fBottomCornersHeight;
			m_fLeftCornersWidth = frame.m_fLeftCornersWidth;
			m_fRightCornersWidth = frame.m_fRightCornersWidth;
			m_fLeftTubeSize = frame.m_fLeftTubeSize;
			m_fTopTubeSize = frame.m_fTopTubeSize;
			m_fRightTubeSize = frame.m_fRightTubeSize;
			m_fBottomTubeSize = frame.m_fBottomTubeSize;
			m_fOuterEdgePercent = frame.m_fOuterEdgePercent;
			m_fInnerEdgePercent = frame.m_fInnerEdgePercent;
			m_LightColor = frame.m_LightColor;
			m_ShadowColor = frame.m_ShadowColor;
			m_BackgroundColor = frame.m_BackgroundColor;
			m_Shadow = new NShadow();
			m_Shadow.InitFromShadow(frame.m_Shadow);
			m_FillEffect = (NFillEffect)frame.m_FillEffect.Clone();
			m_Border = (NLineProperties)frame.m_Border.Clone();
			m_BorderDark = (NLineProperties)frame.m_BorderDark.Clone();
			m_BorderLight = (NLineProperties)frame.m_BorderLight.Clone();
		}

		bool IsRounded
		{
			// Every type other than StandardRectangularFrame gets rounded outlines.
			get { return m_nType != ImageFrameType.StandardRectangularFrame; }
		}

		/// <summary>The frame's outer outline, inside the shadow area.</summary>
		RectangleF GetOuterRect(RectangleF rect)
		{
			if (m_Shadow != null && m_Shadow.m_nType != ShadowType.None)
			{
				// Only the width and height shrink, by the absolute shadow offset; for 200×100
				// with offset (5,−3) the outline becomes 200−5 by 100−3, that is 195×97, at the
				// same origin.
				rect.Width -= Math.Abs(m_Shadow.m_Offset.X);
				rect.Height -= Math.Abs(m_Shadow.m_Offset.Y);
			}
			return rect;
		}

		RectangleF GetInnerRect(RectangleF outer)
		{
			// An open left or right side gets no tube; outer 0,0,195,97 with tubes of 10 and
			// OpenLeft gives an inner rectangle from (0,10) to (185,87).
			float left = m_nType == ImageFrameType.OpenLeft ? 0 : m_fLeftTubeSize;
			float right = m_nType == ImageFrameType.OpenRight ? 0 : m_fRightTubeSize;
			return RectangleF.FromLTRB(outer.Left + left, outer.Top + m_fTopTubeSize,
				outer.Right - right, outer.Bottom - m_fBottomTubeSize);
		}

		GraphicsPath GetOuterPath(RectangleF outer)
		{
			if (!IsRounded)
				return CreateRoundRectPath(outer, 0, 0);
			// The radius is the smaller corner size times the percentage; corner widths 20 and 16
			// at 50 % give rx 8, which CreateRoundRectPath may clamp further.
			float rx = Math.Min(m_fLeftCornersWidth, m_fRightCornersWidth) * m_fOuterEdgePercent / 100;
			float ry = Math.Min(m_fTopCornersHeight, m_fBottomCornersHeight) * m_fOuterEdgePercent / 100;
			return CreateRoundRectPath(outer, rx, ry);
		}

		GraphicsPath GetInnerPath(RectangleF inner)
		{
			// OuterRound rounds only the outer edge, so its hole stays rectangular.
			if (!IsRounded || m_nType == ImageFrameType.OuterRound)
				return CreateRoundRectPath(inner, 0, 0);
			float rx = Math.Min(m_fLeftTubeSize, m_fRightTubeSize) * m_fInnerEdgePercent / 100;
			float ry = Math.Min(m_fTopTubeSize, m_fBottomTubeSize) * m_fInnerEdgePercent / 100;
			return CreateRoundRectPath(inner, rx, ry);
		}

		internal override GraphicsPath GetContentPath(RectangleF rect)
		{
			// Chaining the same three helpers as the renderers makes the content path exactly the
			// hole left in the ring.
			return GetInnerPath(GetInnerRect(GetOuterRect(rect)));
		}

		internal override void RenderBackground(Graphics g, RectangleF rect)
		{
			// The whole rectangle, including the strip freed for the shadow, is first painted in
			// the background colour.
			using (Brush background = new SolidBrush(m_BackgroundColor))
				g.FillRectangle(background, rect);

			RectangleF outer = GetOuterRect(rect);
			using (GraphicsPath outerPath = GetOuterPath(outer))
			using (GraphicsPath innerPath = GetInnerPath(GetInnerRect(outer)))
			{
				// The shadow is the outer outline moved by the signed offset and is painted before
				// the ring, so the ring covers all of it except the offset edge.
				if (m_Shadow != null && m_Shadow.m_nType != ShadowType.None)
				{
					using (GraphicsPath shadowPath = (GraphicsPath)outerPath.Clone())
					using (Matrix offset = new Matrix())
					using (Brush shadowBrush = new SolidBrush(m_Shadow.m_Color))
					{
						offset.Translate(m_Shadow.m_Offset.X, m_Shadow.m_Offset.Y);
						shadowPath.Transform(offset);
						g.FillPath(shadowBrush, shadowPath);
					}
				}

				using (Region ring = new Region(outerPath))
				using (Brush fill = m_FillEffect.CreateBrush(outer))
				{
					// Excluding the inner path from the outer region leaves only the ring, so the
					// fill effect does not paint the content area.
					ring.Exclude(innerPath);
					g.FillRegion(fill, ring);
				}
			}
		}

		internal override void RenderForeground(Graphics g, RectangleF rect)
		{
			RectangleF outer = GetOuterRect(rect);
			RectangleF inner = GetInnerRect(outer);
			using (GraphicsPath outerPath = GetOuterPath(outer))
			using (GraphicsPath innerPath = GetInnerPath(inner))
			{
				if (m_nLightEffectSize > 0)
				{
					// Emboss lights the outer edge, embed the inner edge; the opposite side gets the shadow colour.
					bool bLightOuter = m_nType != ImageFrameType.EmbedRound;
					using (Pen light = new Pen(m_LightColor, m_nLightEffectSize))
					using (Pen dark = new Pen(m_ShadowColor, m_nLightEffectSize))
					{
						// Inset alignment keeps both strokes inside their paths, on the ring and
						// off the content.
						light.Alignment = PenAlignment.Inset;
						dark.Alignment = PenAlignment.Inset;
						g.DrawPath(bLightOuter ? light : dark, outerPath);
						g.DrawPath(bLightOuter ? dark : light, innerPath);
					}
				}

				if (m_BorderDark != null && m_BorderDark.m_nWidth > 0 && m_BorderLight != null && m_BorderLight.m_nWidth > 0)
				{
					using (Pen dark = m_BorderDark.CreatePen(1))
					using (Pen light = m_BorderLight.CreatePen(1))
					{
						// Dark on the top and left and light on the right and bottom make the hole
						// look sunken; these lines are drawn only when both line widths are
						// positive.
						g.DrawLine(dark, inner.Left, inner.Top, inner.Right, inner.Top);
						g.DrawLine(dark, inner.Left, inner.Top, inner.Left, inner.Bottom);
						g.DrawLine(light, inner.Right, inner.Top, inner.Right, inner.Bottom);
						g.DrawLine(light, inner.Left, inner.Bottom, inner.Right, inner.Bottom);
					}
				}

				if (m_Border != null && m_Border.m_nWidth > 0)
				{
					using (Pen border = m_Border.CreatePen(1))
					{
						border.Alignment = PenAlignment.Inset;
						// The border is drawn last, so it lies over the light effect along the
						// outer edge.
						g.DrawPath(border, outerPath);
					}
				}
			}
		}
	}
}
