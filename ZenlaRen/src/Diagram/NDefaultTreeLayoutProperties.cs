using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Diagram.Format;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Default tree layout algorithm parameters holder.
	/// </summary>
	[Serializable]
	[EditorAttribute(typeof(NDefaultTreeLayoutPropertiesEditor), typeof(UITypeEditor))]
	public class NDefaultTreeLayoutProperties: ICloneable, INRebindable
	{
		#region Tree layout properties

		// tree origin
		internal PointF m_InitialPosition;
		// distance between tree columns and rows
		internal SizeF m_Spacing;

		// Link style.
		internal LineLinkStyle m_CustomLineStyle;
		// Link modify mode.
		internal LinkModifyMode m_LinkModifyMode;
		#endregion

		#region Backpointer support

		/// <summary>
		/// Back pointers are not serialized; UpdateBackpointers sets them again after loading.
		/// </summary>
		[NonSerialized]
		internal NDocument m_Document;

		[NonSerialized]
		internal INRebindableParent m_Parent;

		/// <summary>
		/// Unit the stored spacing and position are in; OnMeasurementUnitChanged scales from this
		/// unit.
		/// </summary>
		[NonSerialized]
		internal MeasurementUnit m_MeasurementUnit;

		#endregion		


		/// <summary>
		/// Default constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultTreeLayoutProperties() 
		{
			// for internal use only
			m_Document = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NDefaultTreeLayoutProperties"/> class.
		/// </summary>
		/// <param name="doc">Document.</param>
		public NDefaultTreeLayoutProperties(NDocument doc) 
		{
			// Backpointer
			m_Document = doc;

			// Must be set before Reset, which converts the defaults into this unit.
			m_MeasurementUnit = m_Document.MeasurementUnit;
			// Default values specfied in document measurement unit.
			Reset();
		}

		#region Properties

		/// <summary>
		/// Gets or sets the initial position.
		/// </summary>
		/// <value>The initial position.</value>
		[Category("General")]		
		[Description("Specifies the graph initial position.")]
		[Editor(typeof(ZenlaRen.GraphicsCore.NPointEditor), typeof(UITypeEditor))]
		public PointF InitialPosition
		{
			get
			{
				return m_InitialPosition;
			}
			set
			{
				m_InitialPosition = value;
			}
		}

		/// <summary>
		/// Gets or sets the spacing between nodes.
		/// </summary>
		/// <value>The spacing.</value>
		[Category("General")]
		[Description("Specifies the spacing between the nodes and the connected regions.")]
		[Editor(typeof(ZenlaRen.GraphicsCore.NSizeEditor), typeof(UITypeEditor))]
		public SizeF Spacing
		{
			get
			{
				return m_Spacing;
			}
			set
			{
				m_Spacing = value;
			}
		}

		/// <summary>
		/// Gets or sets the link modify mode.
		/// </summary>
		/// <value>Link modify mode.</value>
		[Category("General")]
		[Description("Specifies the link modify mode.")]
		[DefaultValue(LinkModifyMode.Auto)]
		public LinkModifyMode LinkModifyMode
		{
			get
			{
				return m_LinkModifyMode;
			}
			set
			{
				m_LinkModifyMode = value;
			}

		}

		/// <summary>
		/// Gets or sets the user specified custom link style.
		/// </summary>
		/// <value>The custom link style.</value>
		[Category("General")]
		[Description("Specifies the custom link style.")]
		[DefaultValue(LineLinkStyle.Polyline)]
		public LineLinkStyle CustomLinkStyle
		{
			get
			{
				return m_CustomLineStyle;
			}
			set
			{
				m_CustomLineStyle = value;
			}

		}

		#endregion

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public object Clone()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			return (NDefaultTreeLayoutProperties)replicator.Replicate(this);
		}

		#region INRebindable Members

		/// <summary>
		/// Updates the backpointers.
		/// </summary>
		/// <param name="parent">The parent.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			// Set backpointer.
			m_Parent = parent;
			// Now let our parent help us set up our own backpointers.
			m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));
			// The document's unit is taken as the current unit of the stored values.
			m_MeasurementUnit = m_Document.m_MeasurementUnit;

			// Recursively update descendants
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, m_Parent);
		}

		/// <summary>
		/// Clears the backpointers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			// Clear backpointers.
			m_Parent = null;
			m_Document = null;

			// Recursively clear descendants
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
		}

		/// <summary>
		/// Creates the non serialized objects.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		/// <summary>
		/// Returns backpointer to our parent.
		/// </summary>
		/// <returns>Returns backpointer to our parent.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public INRebindableParent GetParent()
		{
			return m_Parent;
		}

		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="parent">The parent.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion

		/// <summary>
		/// Called when measurement unit changed.
		/// </summary>
		/// <param name="conv">The measurement unit converter.</param>
		internal void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			if (m_Document != null)
			{
				// Rescale the current data
				m_Spacing.Width *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);				
				m_Spacing.Height *= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);

				m_InitialPosition.X *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);				
				m_InitialPosition.Y *= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);

				m_MeasurementUnit = m_Document.m_MeasurementUnit;
			}
			else
			{
				// Rescale the current data
				m_Spacing.Width *= conv.GetScaleX();
				m_Spacing.Height *= conv.GetScaleY();

				m_InitialPosition.X *= conv.GetScaleX();
				m_InitialPosition.Y *= conv.GetScaleY();
			}
		}

		#region Public operations

		/// <summary>
		/// Resets the parameters to the default values.
		/// </summary>
		public void Reset() 
		{
			m_LinkModifyMode = LinkModifyMode.Auto;
			m_CustomLineStyle = LineLinkStyle.Polyline;
			// Needs a document with a manager; fails on instances from the parameterless
			// constructor.
			NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
			// Defaults are 10 cm spacing and a 5 cm origin, expressed in the current unit.
			m_Spacing = new SizeF(conv.ConvertX(MeasurementUnit.Centimeter, m_MeasurementUnit, 10), conv.ConvertY(MeasurementUnit.Centimeter, m_MeasurementUnit, 10));
			m_InitialPosition = new PointF(conv.ConvertX(MeasurementUnit.Centimeter, m_MeasurementUnit, 5), conv.ConvertY(MeasurementUnit.Centimeter, m_MeasurementUnit, 5));
		}
		#endregion
	}

	/// <summary>
	/// Modal editor for the default tree layout properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NDefaultTreeLayoutPropertiesEditor : UITypeEditor 
	{
		public NDefaultTreeLayoutPropertiesEditor()
		{
		}
			
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}
			
		public override object EditValue( ITypeDescriptorContext context, System.IServiceProvider provider, object inObj )
		{
			// Edits through a modal form; Cancel returns the original object unchanged.
			NObjectForm editForm = new NObjectForm(true);
			editForm.Text = "Default Force Directed Layout Editor";
			editForm.m_ObjectIn = inObj;

			if (editForm.ShowDialog() == DialogResult.Cancel)
				return inObj;
			
			return editForm.m_ObjectOut;

		}
	}
}
