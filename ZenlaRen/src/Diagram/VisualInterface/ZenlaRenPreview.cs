using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// Diagram visualization for preview images.
	/// </summary>
	/// <remarks>
	/// <para>
	///	The preview can be set to different Modes. With the <see cref="ZenlaRenPreview.Mode">Mode</see> Property the actual
	///	visualization mode can be read. With <see cref="ZenlaRenPreview.StartShapePreview">StartShapePreview</see> and
	/// <see cref="ZenlaRenPreview.StartLinkPreview(ZenlaRen.Diagram.VisualInterface.NLineLink)">StartLinkPreview</see> the 
	/// preview objects can be accessed for further configurating of styles.
	/// </para>
	/// <para>
	/// To visualize shapes and line links on the Preview control pass the objects to <see cref="ZenlaRenPreview.StartShapePreview">StartShapePreview</see>
	/// and <see cref="ZenlaRenPreview.StartLinkPreview(ZenlaRen.Diagram.VisualInterface.NLineLink)">StartLinkPreview</see> resp. These methods create internal
	/// objects that represent the given objects. To configure the preview representation take the returned objects to further configuration.
	/// </para>
	/// </remarks>
	internal class ZenlaRenPreview : Panel
	{
		#region data

		private NShapeNode m_PreviewShape;
		private NLineLink m_PreviewLink;

		internal ZenlaRenPanel				m_DiagramPanel;
		internal NWinFormDocument			m_Document;
		internal DiagramPreviewMode			m_Mode;

		#endregion

		#region construction

		/// <summary>
		/// Constructor of the preview class.
		/// A ZenlaRenPanel will be created and docked to fill the control.
		/// </summary>
		public ZenlaRenPreview()
		{
			// preview diagram panel
			m_DiagramPanel				 = new ZenlaRenPanel();
			m_DiagramPanel.Dock			 = DockStyle.Fill;
			this.Controls.Add(m_DiagramPanel);

			m_Document				 = m_DiagramPanel.DocumentManager.WinFormDocument;

			m_Document.m_View.ViewStyle	 = ViewStyle.Page;

			// config the preview document
			m_Document.m_Page.FitStrategy = FitStrategy.Stretch;
			m_Document.m_Page.PageMode    = PageMode.StretchToWindow;
			m_Document.m_Selection.Enable = false;

			NWinFormInteractivity interactivity = (NWinFormInteractivity)m_Document.Interactivity;
			interactivity.EnableContextMenues = false;
			interactivity.EnableKeyboard	  = false;
			interactivity.EnableTextEditing	  = false;
			interactivity.ActiveOperation	  = InteractivityOperation.None;
		}

		#endregion

		#region properties

		/// <summary>
		/// The visualisation mode of the control.
		/// The mode can be <see cref="ZenlaRen.Diagram.VisualInterface.DiagramPreviewMode">DiagramPreviewMode</see>.LineLink or <see cref="ZenlaRen.Diagram.VisualInterface.DiagramPreviewMode">DiagramPreviewMode</see>.ShapeNode
		/// </summary>
		public DiagramPreviewMode Mode
		{
			get
			{return m_Mode;}
		}

		#endregion

		/// <summary>
		/// Paints the contents (only the bakground on this level)
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		#region init preview

		/// <summary>
		/// Instanciates and configurates the preview node and returns it.
		/// </summary>
		public NShapeNode StartShapePreview(NShapeNode source)
		{
			m_Mode = DiagramPreviewMode.ShapeNode;
			InitPreview(source);
			RectangleF bounds = source.Bounds;
			float maxExtent = Math.Max(bounds.Width, source.Bounds.Height);
			// Ratio of the source's longer side to the preview document's longer side. Dividing
			// both source sides by it keeps the aspect ratio and makes the longer side fill the
			// document. Example: a 200x100 source on a 100x100 document gives scale 2 and a 100x50
			// shape. A source with zero width and height gives scale 0 and infinite sizes.
			float scale = maxExtent / Math.Max(m_Document.Bounds.Width, m_Document.Bounds.Height);
			float Width  = source.Bounds.Width  / scale;
			float Height = source.Bounds.Height / scale;
			// Centres the scaled shape in the document, e.g. a 100x50 shape on 100x100 starts at
			// (0, 25).
			RectangleF drawBounds = new RectangleF(m_Document.Bounds.Width / 2 - Width / 2, m_Document.Bounds.Height / 2 - Height / 2, Width, Height);

			m_PreviewShape		 = m_Document.Nodes.AddShape(source.Style, drawBounds);

			NReflectorReplicator Replicator		 = new NReflectorReplicator();
			// Only the style-related fields are copied, so the preview shape stays attached to the
			// preview document and not to the source's document.
			Replicator.CopyContextFields	 = false;
			// Copying runs after AddShape, so the computed drawBounds must not be overwritten by
			// the copy for the centring to hold.
			Replicator.CopyFields(source, m_PreviewShape);

			// Paths are rebuilt after the copy because the copied fields change the geometry the
			// shape is drawn from.
			m_PreviewShape.RegeneratePaths();

			return m_PreviewShape;
		}

		/// <summary>
		/// Instanciates and configurates the preview link and returns it.
		/// </summary>
		public NLineLink StartLinkPreview(NLineLink source)
		{
			m_Mode = DiagramPreviewMode.LineLink;
			InitPreview(source);
			RectangleF docBounds = m_Document.Bounds;

			// The link runs diagonally from the first to the third quarter of the document, e.g.
			// (25,25) to (75,75) on a 100x100 document, whatever the source's own end points are.
			m_PreviewLink		 = m_Document.Links.AddLine(LineLinkStyle.Bezier, 
				new PointF(docBounds.Left + docBounds.Width / 4f, docBounds.Top + docBounds.Height / 4f),
				new PointF(docBounds.Left + (docBounds.Width / 4f) * 3f, docBounds.Top + (docBounds.Height / 4f) * 3f));

			NReflectorReplicator Replicator		= new NReflectorReplicator();
			Replicator.CopyContextFields		= false;

			Replicator.CopyFields(source, m_PreviewLink);
			Replicator.CopyFields(source.GetFromConnector(), m_PreviewLink.GetFromConnector());
			Replicator.CopyFields(source.GetToConnector(), m_PreviewLink.GetToConnector());

			// Copying the fields also copies the source's style, so Bezier is set again for the
			// reroute, and the source style is restored afterwards.
			m_PreviewLink.Style = LineLinkStyle.Bezier;
			m_PreviewLink.Reroute();

			m_PreviewLink.Style = source.Style;
			
			return m_PreviewLink;
		}

		/// <summary>
		/// Called first by both Start methods: it clears the previous preview object and sizes the
		/// document before any bounds are read from it.
		/// </summary>
		internal void InitPreview(NVisualObject obj)
		{
			// set the measurement units
			m_DiagramPanel.DocumentManager.Settings.MeasurementUnit = obj.m_Document.m_MeasurementUnit;
			// Set after the measurement unit so margins and bounds are converted into the source
			// document's unit.
			NMeasureUnitConverter factor = m_DiagramPanel.DocumentManager.m_UnitConverter;

			// first clear old stuff
			m_Document.Reset();

			// configure the preview view
			m_Document.m_View.ViewStyle = ViewStyle.Page;
			m_Document.m_Page.FitStrategy = FitStrategy.Stretch;
			m_Document.m_Page.PageMode    = PageMode.StretchToWindow;

			// set margins
			float Value = factor.ConvertX(MeasurementUnit.Display, m_Document.m_MeasurementUnit, 5);
			m_Document.m_Page.LeftMargin  = Value;
			m_Document.m_Page.RightMargin = Value;
			float valueY = factor.ConvertY(MeasurementUnit.Display, m_Document.m_MeasurementUnit, 5);
			m_Document.m_Page.TopMargin	  = valueY;
			m_Document.m_Page.BottomMargin= valueY;

			// MinSize is cleared so the 100 by 100 display-unit bounds are not enlarged to a
			// default minimum.
			m_Document.MinSize = new SizeF(0, 0);
			Value = factor.ConvertX(MeasurementUnit.Display, m_Document.m_MeasurementUnit, 100);
			valueY= factor.ConvertY(MeasurementUnit.Display, m_Document.m_MeasurementUnit, 100);
			m_Document.Bounds			  = new RectangleF(0, 0, Value, valueY);
			m_Document.m_Background.FillEffect.SetSolidColor(Color.White);

			// Transformations depend on the new bounds and margins, so they are updated only after
			// all of them are set.
			m_Document.m_View.UpdateTransformations();

			// configure Document
			m_Document.m_Selection.Enable = false;
			// Repeated from the constructor because Reset may turn interactivity back on.
			NWinFormInteractivity interactivity = (NWinFormInteractivity)m_Document.Interactivity;
			interactivity.EnableContextMenues = false;
			interactivity.EnableKeyboard	  = false;
			interactivity.EnableTextEditing	  = false;
			interactivity.ActiveOperation	  = InteractivityOperation.None;
		}

		#endregion //init peview
	}
}
