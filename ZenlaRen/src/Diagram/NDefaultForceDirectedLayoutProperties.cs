/*
 * Holds the three force-directed layout settings (spring length, initial graph position and
 * spacing between connected regions) as numbers in the owning document's measurement unit, and
 * supplies a modal property-grid editor for them. The document constructor records the document's
 * unit and then calls Reset, which turns fixed inch defaults into that unit through the manager's
 * converter. Document, parent and unit are not serialized, so after deserialization or replication
 * UpdateBackpointers must restore them from the parent before Reset runs. OnMeasurementUnitChanged
 * rescales the stored numbers when the unit changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters.Binary;
using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.GraphicsCore;
using Application = ZenlaRen.Standard.NApplication;
using Exception = ZenlaRen.Standard.NException;


namespace ZenlaRen.Diagram
{		
	// ====================================
	//	class NDefaultForceDirectedLayoutProperties
	// ====================================
	[Serializable]
	[Editor( typeof( NDefaultForceDirectedLayoutPropertiesEditor ), typeof( UITypeEditor ) )]
	public class NDefaultForceDirectedLayoutProperties : ICloneable, INRebindable
	{
		/// <summary>
		/// Desired spring length in m_MeasurementUnit; Reset sets it to 20 inches converted on the
		/// X axis.
		/// </summary>
		internal float m_fSpringLength;
		internal PointF m_InitialPosition;
		/// <summary>
		/// Width and height are converted separately on the X and Y axes, so they can differ in an
		/// anisotropic unit mapping.
		/// </summary>
		internal SizeF m_Spacing;

		/// <summary>
		/// Reset reads the converter through this reference, so it must be bound before Reset runs.
		/// </summary>
		[NonSerialized] internal NDocument					m_Document;
		[NonSerialized] internal INRebindableParent			m_Parent;
		/// <summary>
		/// Unit the three numeric fields are currently expressed in; OnMeasurementUnitChanged
		/// scales from it to the document's unit.
		/// </summary>
		[NonSerialized] internal MeasurementUnit			m_MeasurementUnit;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultForceDirectedLayoutProperties()
		{
			// Leaves document and unit unbound; calling Reset on an instance built this way
			// dereferences a null document until UpdateBackpointers supplies one.
			m_Document     = null;
		}

		public NDefaultForceDirectedLayoutProperties(NDocument doc)
		{
			m_Document		= doc;
			// The unit must be captured before Reset, because Reset converts its inch defaults
			// into this unit.
			m_MeasurementUnit = m_Document.MeasurementUnit;

			Reset();
		}

		//------------------------------------------
		//		Set Get of properties
		//------------------------------------------

		[Category("General"),
		Description("Specifies the graph initial position."),
		Editor( typeof( NPointEditor ), typeof( UITypeEditor ) )]
		public PointF InitialPosition
		{
			get { return m_InitialPosition;}
			set { m_InitialPosition = value;}
		}

		[Editor( typeof( NSizeEditor ), typeof( UITypeEditor ) )]
		[Category("General"),
		Description("Specifies the spacing between the connected regions.")]
		public SizeF Spacing
		{
			get { return m_Spacing;}
			set { m_Spacing = value;}
		}

		[Category("General"),
		Description("Specifies the desired spring length.")]
		public float SpringLength
		{
			get { return m_fSpringLength;}
			set { m_fSpringLength = value;}
		}

		public void Reset()
		{
			NMeasureUnitConverter converter = m_Document.m_Manager.m_UnitConverter;

			// Defaults are 10 by 10 inches of spacing, a position of (5, 5) inches and a spring
			// length of 20 inches; in an inch document the numbers stay 10, 5 and 20.
			m_Spacing = new SizeF( 	
					converter.ConvertX(MeasurementUnit.Inch, m_MeasurementUnit, 10),
					converter.ConvertY(MeasurementUnit.Inch, m_MeasurementUnit, 10)
					);

			m_InitialPosition = new PointF( 
				converter.ConvertX( MeasurementUnit.Inch, m_MeasurementUnit, 5 ),
				converter.ConvertY( MeasurementUnit.Inch, m_MeasurementUnit, 5 )
					);

			// The scalar length uses the X-axis conversion, so it follows horizontal scaling when
			// the two axes differ.
			m_fSpringLength =  converter.ConvertX(MeasurementUnit.Inch, m_MeasurementUnit, 20);
		}

		public object Clone() 
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			// Unlike NView.Clone, this method does not call UpdateBackpointers on the result.
			return (NDefaultForceDirectedLayoutProperties)replicator.Replicate(this);
		}

		//---------------------------------------------------------
		//	Rebinding support
		//---------------------------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent		= parent;
			m_Document		= (NDocument)m_Parent.ConvertTo(typeof(NDocument));
			// No values are rescaled here, so the stored numbers are taken as already being in the
			// document's current unit.
			m_MeasurementUnit = m_Document.m_MeasurementUnit;
					
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, m_Parent);
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			m_Parent		= null;
			// m_MeasurementUnit is left as is; the next UpdateBackpointers overwrites it.
			m_Document		= null;

			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);		
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public INRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		internal void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// With a document bound, the scale runs from the recorded unit to the document's unit;
			// if both are the same unit the factors are presumably 1 and nothing changes.
			if (m_Document != null)
			{
				// Scales from the stored unit to the document's current unit, then records that
				// unit in m_MeasurementUnit.
				m_Spacing.Width *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
				m_Spacing.Height *= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);

				m_InitialPosition.X	*= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
				m_InitialPosition.Y	*= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);

				m_fSpringLength	*= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
				m_MeasurementUnit = m_Document.m_MeasurementUnit;

			}
			else
			{
				// Without a document, the converter's parameterless scales apply and
				// m_MeasurementUnit is not updated.
				m_Spacing.Width 		*= conv.GetScaleX();
				m_Spacing.Height 		*= conv.GetScaleY();
				m_InitialPosition.X		*= conv.GetScaleX();
				m_InitialPosition.Y		*= conv.GetScaleY();
				m_fSpringLength			*= conv.GetScaleX();
			}
		}

	}


	// ====================================
	//	class NDefaultForceDirectedLayoutPropertiesEditor
	// ====================================
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NDefaultForceDirectedLayoutPropertiesEditor : UITypeEditor
	{
		public NDefaultForceDirectedLayoutPropertiesEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			// Modal style makes the property grid open the dialog from EditValue.
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object inObj )
		{
			NObjectForm f = new NObjectForm(true);
			f.Text = "Default Force Directed Layout Editor";
			f.m_ObjectIn = inObj;

			// Cancel returns the incoming object unchanged; otherwise the form's output object
			// replaces the property value.
			if ( f.ShowDialog() == DialogResult.Cancel )
				return inObj;
			else
				return f.m_ObjectOut;
		}
	}


}
