using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D.Shapes;
using ZenlaRen.Standard;

namespace ZenlaRen.Graphics2D
{
	/// <summary>
	/// GDI+ drawing device. The active fill, line and shadow are set with the Activate methods and
	/// used by the primitives (shapes, lines, text, backplanes) until changed. Widths, offsets and
	/// fonts are multiplied by the 2D scale (Scale2DObjects).
	/// </summary>
	public class NGraphicsDeviceGDI : NGraphicsDeviceBase
	{
		public Graphics m_Graphics;
		internal float m_fScale2D = 1;
		public NActiveBrush m_ActiveBrush;
		public NActivePen m_ActivePen;
		internal NShadow m_ActiveShadow;
		internal Pen m_ShadowPen;

		// primitives
		internal NRectangle Rectangle;
		internal NEllipse Ellipse;
		internal NDiamond Diamond;
		internal NTriangle Triangle;
		internal NInvertedTriangle InvertedTriangle;
		internal NPentagram Pentagram;
		internal NLinePrimitive Line;
		internal NPathLinePrimitive PathLine;
		internal NTextRenderer TextRenderer;
		internal NBackgroundRenderer BackgroundRenderer;
		NBackplaneRenderer m_BackplaneRenderer;

		// solid brushes by fill effect key; keys used since the last DisposeUnusedObjects
		Hashtable m_BrushCache = new Hashtable();
		Hashtable m_UsedBrushKeys = new Hashtable();
		static int s_nNextFastKey = 1;

		public NGraphicsDeviceGDI()
		{
			m_ActiveBrush = new NActiveBrush(this);
			m_ActivePen = new NActivePen();
			m_BackplaneRenderer = new NBackplaneRenderer(this);
		}

		public virtual void InitPrimitives()
		{
			Rectangle = new NRectangle(this);
			Ellipse = new NEllipse(this);
			Diamond = new NDiamond(this);
			Triangle = new NTriangle(this);
			InvertedTriangle = new NInvertedTriangle(this);
			Pentagram = new NPentagram(this);
			Line = new NLinePrimitive(this);
			PathLine = new NPathLinePrimitive(this);
			TextRenderer = new NTextRenderer(this);
			BackgroundRenderer = new NBackgroundRenderer(this);
		}

		public void SetGraphics(Graphics g)
		{
			m_Graphics = g;
		}

		/// <summary>Scale applied to line widths, shadow offsets and fonts.</summary>
		public float Scale2DObjects
		{
			set { m_fScale2D = value > 0 ? value : 1; }
		}

		public override Size CameraSurfaceDimensions
		{
			get
			{
				if (m_Graphics == null)
					return Size.Empty;
				RectangleF bounds = m_Graphics.VisibleClipBounds;
				return new Size((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
			}
		}

		public override NBackplaneRenderer BackplaneRenderer
		{
			get { return m_BackplaneRenderer; }
		}

		/// <summary>The rectangle with its edges rounded to whole pixels.</summary>
		public static RectangleF RoundRectangle(RectangleF rect)
		{
			return RectangleF.FromLTRB((float)Math.Round(rect.Left), (float)Math.Round(rect.Top),
				(float)Math.Round(rect.Right), (float)Math.Round(rect.Bottom));
		}

		#region Activation

		public void ActivateFillEffect(NFillEffect fillEffect)
		{
			m_ActiveBrush.m_FillEffect = fillEffect;
		}

		/// <summary>Slot 0 is the primary line; slot 1 the line drawn beneath it. Null clears the slot.</summary>
		public void ActivateLineProperties(NLineProperties lineProps, int nSlot)
		{
			Pen pen = lineProps != null && lineProps.m_nWidth > 0 ? lineProps.CreatePen(m_fScale2D) : null;
			m_ActivePen.SetPen(nSlot, pen);
		}

		public void ActivateShadow(NShadow shadow)
		{
			m_ActiveShadow = shadow;
		}

		/// <summary>Activates the shadow and its pen for drawing line shadows.</summary>
		public void ActivateShadowPen(NShadow shadow)
		{
			m_ActiveShadow = shadow;
			if (m_ShadowPen != null)
				m_ShadowPen.Dispose();
			m_ShadowPen = new Pen(shadow.m_Color);
		}

		/// <summary>Shadow offset in device pixels.</summary>
		internal PointF ShadowOffset
		{
			get
			{
				if (m_ActiveShadow == null)
					return PointF.Empty;
				return new PointF(m_ActiveShadow.m_Offset.X * m_fScale2D, m_ActiveShadow.m_Offset.Y * m_fScale2D);
			}
		}

		internal bool HasActiveShadow
		{
			get { return m_ActiveShadow != null && m_ActiveShadow.m_nType != ShadowType.None; }
		}

		/// <summary>Releases the cached brushes that were not used since the previous call.</summary>
		public void DisposeUnusedObjects()
		{
			ArrayList unused = new ArrayList();
			foreach (object key in m_BrushCache.Keys)
			{
				if (!m_UsedBrushKeys.ContainsKey(key))
					unused.Add(key);
			}
			foreach (object key in unused)
			{
				((Brush)m_BrushCache[key]).Dispose();
				m_BrushCache.Remove(key);
			}
			m_UsedBrushKeys.Clear();
		}

		/// <summary>
		/// A brush for the fill over the bounds. Solid fills come from the cache (bDispose false);
		/// gradients are made for the bounds and must be disposed by the caller.
		/// </summary>
		internal Brush GetBrush(NFillEffect fillEffect, RectangleF bounds, out bool bDispose)
		{
			if (fillEffect.m_bGradient)
			{
				bDispose = true;
				return fillEffect.CreateBrush(bounds);
			}

			bDispose = false;
			if (fillEffect.m_nFastKey == 0 || !m_BrushCache.ContainsKey(fillEffect.m_nFastKey))
			{
				if (fillEffect.m_nFastKey == 0)
					fillEffect.m_nFastKey = s_nNextFastKey++;
				Brush old = (Brush)m_BrushCache[fillEffect.m_nFastKey];
				if (old != null)
					old.Dispose();
				m_BrushCache[fillEffect.m_nFastKey] = fillEffect.CreateBrush(bounds);
			}
			m_UsedBrushKeys[fillEffect.m_nFastKey] = true;
			return (Brush)m_BrushCache[fillEffect.m_nFastKey];
		}

		#endregion
	}

	/// <summary>The active fill; gradients span the calibration rectangle when it is in use, else the painted shape.</summary>
	public class NActiveBrush
	{
		public bool m_bUseCalibrationRectangle;
		public RectangleF m_rcCalibrationRectangle;
		internal NFillEffect m_FillEffect;
		NGraphicsDeviceGDI m_Device;

		internal NActiveBrush(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		/// <summary>Fills the path; nothing when no fill is active.</summary>
		internal void FillPath(GraphicsPath path)
		{
			if (m_FillEffect == null)
				return;
			bool bDispose;
			Brush brush = GetBrush(path.GetBounds(), out bDispose);
			m_Device.m_Graphics.FillPath(brush, path);
			if (bDispose)
				brush.Dispose();
		}

		internal Brush GetBrush(RectangleF bounds, out bool bDispose)
		{
			if (m_FillEffect == null)
			{
				bDispose = false;
				return null;
			}
			return m_Device.GetBrush(m_FillEffect, m_bUseCalibrationRectangle ? m_rcCalibrationRectangle : bounds, out bDispose);
		}
	}

	/// <summary>The active lines: slot 0 (primary) and slot 1 (drawn beneath the primary).</summary>
	public class NActivePen
	{
		Pen[] m_Pens = new Pen[2];

		internal void SetPen(int nSlot, Pen pen)
		{
			if (m_Pens[nSlot] != null)
				m_Pens[nSlot].Dispose();
			m_Pens[nSlot] = pen;
		}

		public Pen PrimaryPen
		{
			get { return m_Pens[0]; }
		}

		public Pen SecondaryPen
		{
			get { return m_Pens[1]; }
		}

		/// <summary>True when a primary line is active.</summary>
		public bool IsValid()
		{
			return m_Pens[0] != null;
		}

		/// <summary>Draws the path with the secondary line beneath the primary one.</summary>
		internal void DrawPath(Graphics g, GraphicsPath path)
		{
			if (m_Pens[1] != null && m_Pens[1] != m_Pens[0])
				g.DrawPath(m_Pens[1], path);
			if (m_Pens[0] != null)
				g.DrawPath(m_Pens[0], path);
		}
	}

	/// <summary>A single line from v1 to v2 with the active pen.</summary>
	internal class NLinePrimitive
	{
		internal PointF v1;
		internal PointF v2;
		NGraphicsDeviceGDI m_Device;

		internal NLinePrimitive(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		public void Render(PointF pt1, PointF pt2)
		{
			v1 = pt1;
			v2 = pt2;
			if (m_Device.m_ActivePen.IsValid())
				m_Device.m_Graphics.DrawLine(m_Device.m_ActivePen.PrimaryPen, pt1, pt2);
		}

		public void Render(float x1, float y1, float x2, float y2)
		{
			Render(new PointF(x1, y1), new PointF(x2, y2));
		}

		/// <summary>Draws the shadow of v1-v2 with the shadow pen, as wide as the line.</summary>
		public void RenderShadow(NLineProperties lineProps)
		{
			if (m_Device.m_ShadowPen == null || !m_Device.HasActiveShadow)
				return;
			PointF offset = m_Device.ShadowOffset;
			m_Device.m_ShadowPen.Width = Math.Max(1, lineProps.m_nWidth) * m_Device.m_fScale2D;
			m_Device.m_Graphics.DrawLine(m_Device.m_ShadowPen, v1.X + offset.X, v1.Y + offset.Y, v2.X + offset.X, v2.Y + offset.Y);
		}
	}

	/// <summary>Polylines and paths with the active pen.</summary>
	internal class NPathLinePrimitive
	{
		NGraphicsDeviceGDI m_Device;

		internal NPathLinePrimitive(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		public void Render(GraphicsPath path)
		{
			if (m_Device.m_ActivePen.IsValid())
				m_Device.m_Graphics.DrawPath(m_Device.m_ActivePen.PrimaryPen, path);
		}

		public void Render(PointF[] points)
		{
			if (points.Length > 1 && m_Device.m_ActivePen.IsValid())
				m_Device.m_Graphics.DrawLines(m_Device.m_ActivePen.PrimaryPen, points);
		}

		public void RenderShadow(GraphicsPath path, NLineProperties lineProps)
		{
			if (m_Device.m_ShadowPen == null || !m_Device.HasActiveShadow)
				return;
			using (GraphicsPath shadow = (GraphicsPath)path.Clone())
			using (Matrix offset = new Matrix())
			{
				offset.Translate(m_Device.ShadowOffset.X, m_Device.ShadowOffset.Y);
				shadow.Transform(offset);
				m_Device.m_ShadowPen.Width = Math.Max(1, lineProps.m_nWidth) * m_Device.m_fScale2D;
				m_Device.m_Graphics.DrawPath(m_Device.m_ShadowPen, shadow);
			}
		}

		public void RenderShadow(PointF[] points, NLineProperties lineProps)
		{
			if (points.Length < 2)
				return;
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddLines(points);
				RenderShadow(path, lineProps);
			}
		}
	}

	/// <summary>Draws NText at a point or inside a rectangle.</summary>
	internal class NTextRenderer
	{
		NGraphicsDeviceGDI m_Device;

		internal NTextRenderer(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		Font CreateScaledFont(NText text)
		{
			return new Font(text.m_Font.FontFamily, Math.Max(0.5f, text.m_Font.Size * m_Device.m_fScale2D), text.m_Font.Style, text.m_Font.Unit);
		}

		static StringAlignment ToAlignment(HorzAlign align)
		{
			return align == HorzAlign.Left ? StringAlignment.Near : align == HorzAlign.Right ? StringAlignment.Far : StringAlignment.Center;
		}

		static StringAlignment ToAlignment(VertAlign align)
		{
			return align == VertAlign.Top ? StringAlignment.Near : align == VertAlign.Bottom ? StringAlignment.Far : StringAlignment.Center;
		}

		/// <summary>Bounds of the text placed at the point by its alignment (no offset, no rotation).</summary>
		public RectangleF GetTextBounds(NText text, PointF point, string s)
		{
			SizeF size;
			using (Font font = CreateScaledFont(text))
				size = m_Device.m_Graphics.MeasureString(s, font);

			float x = point.X, y = point.Y;
			if (text.m_HorzAlign == HorzAlign.Center) x -= size.Width / 2;
			else if (text.m_HorzAlign == HorzAlign.Right) x -= size.Width;
			if (text.m_VertAlign == VertAlign.Center) y -= size.Height / 2;
			else if (text.m_VertAlign == VertAlign.Bottom) y -= size.Height;
			return new RectangleF(x, y, size.Width, size.Height);
		}

		/// <summary>Draws the text aligned to the point, moved by its offset and rotated around the point.</summary>
		public void Render(NText text, PointF point, int nEventID, string s)
		{
			if (s == null || s.Length == 0)
				return;
			point = new PointF(point.X + text.m_Offset.X, point.Y + text.m_Offset.Y);
			RectangleF bounds = GetTextBounds(text, point, s);

			Graphics g = m_Device.m_Graphics;
			GraphicsState state = g.Save();
			try
			{
				if (text.m_fOrientation != 0)
				{
					g.TranslateTransform(point.X, point.Y);
					g.RotateTransform(text.m_fOrientation);
					g.TranslateTransform(-point.X, -point.Y);
				}
				if (text.m_Backplane != null)
					m_Device.BackplaneRenderer.Render(text.m_Backplane, bounds, 0, false);
				DrawString(text, s, bounds, null);
			}
			finally
			{
				g.Restore(state);
			}
		}

		/// <summary>Draws the text aligned and wrapped inside the rectangle moved by the offset.</summary>
		public void Render(NText text, RectangleF rect, string s)
		{
			if (s == null || s.Length == 0)
				return;
			rect.Offset(text.m_Offset);

			using (StringFormat format = new StringFormat())
			{
				format.Alignment = ToAlignment(text.m_HorzAlign);
				format.LineAlignment = ToAlignment(text.m_VertAlign);

				if (text.m_Backplane != null && text.m_Backplane.m_bVisible)
				{
					SizeF size;
					using (Font font = CreateScaledFont(text))
						size = m_Device.m_Graphics.MeasureString(s, font, new SizeF(rect.Width, rect.Height), format);
					float x = format.Alignment == StringAlignment.Near ? rect.X : format.Alignment == StringAlignment.Far ? rect.Right - size.Width : rect.X + (rect.Width - size.Width) / 2;
					float y = format.LineAlignment == StringAlignment.Near ? rect.Y : format.LineAlignment == StringAlignment.Far ? rect.Bottom - size.Height : rect.Y + (rect.Height - size.Height) / 2;
					m_Device.BackplaneRenderer.Render(text.m_Backplane, new RectangleF(x, y, size.Width, size.Height), 0, false);
				}
				DrawString(text, s, rect, format);
			}
		}

		void DrawString(NText text, string s, RectangleF rect, StringFormat format)
		{
			bool bDispose;
			Brush brush = m_Device.GetBrush(text.m_FillEffect, rect, out bDispose);
			using (Font font = CreateScaledFont(text))
			{
				if (format != null)
					m_Device.m_Graphics.DrawString(s, font, brush, rect, format);
				else
					m_Device.m_Graphics.DrawString(s, font, brush, rect.Location);
			}
			if (bDispose)
				brush.Dispose();
		}
	}

	/// <summary>Draws backplanes: shadow, fill and frame around a rectangle.</summary>
	public class NBackplaneRenderer
	{
		NGraphicsDeviceGDI m_Device;

		internal NBackplaneRenderer(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		/// <summary>
		/// Draws the backplane around the bounds grown by its Inflate. The 2D device ignores the
		/// depth; with bShadowOnly only the shadow is drawn.
		/// </summary>
		public void Render(NBackplaneBase backplane, RectangleF bounds, float fZ, bool bShadowOnly)
		{
			if (backplane == null || !backplane.m_bVisible || m_Device.m_Graphics == null)
				return;

			RectangleF rect = bounds;
			rect.Inflate(backplane.m_Inflate);
			Graphics g = m_Device.m_Graphics;

			using (GraphicsPath path = CreateStylePath(backplane, rect))
			{
				if (backplane.m_Shadow != null && backplane.m_Shadow.m_nType != ShadowType.None)
				{
					using (GraphicsPath shadow = (GraphicsPath)path.Clone())
					using (Matrix offset = new Matrix())
					using (Brush brush = new SolidBrush(backplane.m_Shadow.m_Color))
					{
						offset.Translate(backplane.m_Shadow.m_Offset.X * m_Device.m_fScale2D, backplane.m_Shadow.m_Offset.Y * m_Device.m_fScale2D);
						shadow.Transform(offset);
						g.FillPath(brush, shadow);
					}
				}
				if (bShadowOnly)
					return;

				NFrame frame = null;
				if (backplane.m_FrameType == FrameType.ImageFrame)
					frame = backplane.m_ImageFrame;
				else if (backplane.m_FrameType == FrameType.StandardFrame)
					frame = backplane.m_StandardFrame;

				if (frame is NImageFrameBase)
				{
					frame.RenderBackground(g, rect);
					using (GraphicsPath content = frame.GetContentPath(rect))
						FillPath(backplane.m_FillEffect, content);
				}
				else
				{
					FillPath(backplane.m_FillEffect, path);
				}

				if (frame != null)
					frame.RenderForeground(g, rect);
			}
		}

		void FillPath(NFillEffect fillEffect, GraphicsPath path)
		{
			if (fillEffect == null)
				return;
			bool bDispose;
			Brush brush = m_Device.GetBrush(fillEffect, path.GetBounds(), out bDispose);
			m_Device.m_Graphics.FillPath(brush, path);
			if (bDispose)
				brush.Dispose();
		}

		static GraphicsPath CreateStylePath(NBackplaneBase backplane, RectangleF rect)
		{
			float edge = Math.Min(rect.Width, rect.Height) * backplane.m_nEdgePercent / 200f;
			switch (backplane.m_nStyle)
			{
				case BackplaneStyle.bsSmoothEdge:
					return NFrame.CreateRoundRectPath(rect, edge, edge);
				case BackplaneStyle.bsCutEdge:
				{
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(new PointF[] {
						new PointF(rect.Left + edge, rect.Top), new PointF(rect.Right - edge, rect.Top),
						new PointF(rect.Right, rect.Top + edge), new PointF(rect.Right, rect.Bottom - edge),
						new PointF(rect.Right - edge, rect.Bottom), new PointF(rect.Left + edge, rect.Bottom),
						new PointF(rect.Left, rect.Bottom - edge), new PointF(rect.Left, rect.Top + edge) });
					return path;
				}
				default:
					return NFrame.CreateRoundRectPath(rect, 0, 0);
			}
		}
	}

	/// <summary>Draws document backgrounds: fill inside an optional frame.</summary>
	internal class NBackgroundRenderer
	{
		NGraphicsDeviceGDI m_Device;

		internal NBackgroundRenderer(NGraphicsDeviceGDI device)
		{
			m_Device = device;
		}

		/// <summary>Draws the frame's background parts and fills the area inside the frame.</summary>
		public void RenderBackgroundRect(NFillEffect fillEffect, NFrame frame, Rectangle rect)
		{
			Graphics g = m_Device.m_Graphics;
			GraphicsPath content;
			if (frame != null)
			{
				frame.RenderBackground(g, rect);
				content = frame.GetContentPath(rect);
			}
			else
			{
				content = new GraphicsPath();
				content.AddRectangle(rect);
			}

			using (content)
			{
				bool bDispose;
				Brush brush = m_Device.GetBrush(fillEffect, rect, out bDispose);
				g.FillPath(brush, content);
				if (bDispose)
					brush.Dispose();
			}
		}

		/// <summary>Draws the frame's parts that lie over the content.</summary>
		public void RenderFrameForegroundRect(NFrame frame, Rectangle rect)
		{
			if (frame != null)
				frame.RenderForeground(m_Device.m_Graphics, rect);
		}
	}
}
