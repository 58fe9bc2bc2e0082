using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.VisualInterface;
using ZenlaRen.Diagram;


namespace ZenlaRen.Diagram
{
	[Serializable()]
	[Editor(typeof(NSettingsEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class NSettings : ICloneable, INRebindable
	{
		// data members
		internal MeasurementUnit m_MeasurementUnit = MeasurementUnit.Metric;
		internal bool m_bUseAntialiasing = true;
		internal Color m_BackColor = SystemColors.Control;
		internal TrackersStyle m_TrackersStyle = TrackersStyle.SlimGreen;

		// non serializable fields
		[NonSerialized()]
		internal NDocumentManager m_Manager = null;

		[NonSerialized()]
		internal INRebindableParent m_Parent = null;
		
		#region construction

		// constructors
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NSettings()
		{
		}

		#endregion
		#region interface implementation
		// Cloneable
		public object Clone()
		{
			// deep clone
			NReflectorReplicator rep = new NReflectorReplicator();
			// A deep copy lets the editor change the clone while the live settings stay untouched
			// until the edit is accepted.
			NSettings newInstance = (NSettings)rep.Replicate(this);
			return newInstance;
		}
		#endregion

		#region INRebindable Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public INRebindableParent GetParent()
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			// The manager is found through the parent, so the parent must be set before any Update
			// method can refresh documents.
			m_Manager = (NDocumentManager)m_Parent.ConvertTo(typeof(NDocumentManager));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			m_Manager = null;
			m_Parent = null; 
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}
		#endregion

		#region public field properties
		[Category("General"), 
		DefaultValue(MeasurementUnit.Metric),
		Description("Gets or sets the current measurement units of the Diagram control.")]
		public MeasurementUnit MeasurementUnit
		{
			get {return m_MeasurementUnit;}
			set {UpdateMeasurementUnit(value);}
		}
		
		[Category("General"),
		DefaultValue(true),
		Description("Gets or sets a value whether to use anti-aliasing when painting the control.")]
		public bool UseAntialiasing
		{
			get{return m_bUseAntialiasing;}
			set{UpdateUseAntialiasing(value);}
		}

		[Category("General"),
		DefaultValue(TrackersStyle.SlimGreen),
		Description("Controls the style of the diagram trackers.")]
		public TrackersStyle TrackersStyle
		{
			get {return m_TrackersStyle;}
			set {UpdateTrackersStyle(value);}
		}
		
		[Category("General"),
		Description("Gets or sets a value whether to use anti-aliasing when painting the control.")]
		public Color BackColor
		{
			get{return m_BackColor;}
			set {UpdateBackColor(value);}
		}
		private bool ShouldSerializeBackColor()
		{
			// The back colour is only serialized when it differs from the system control colour,
			// which has no constant DefaultValue.
			return m_BackColor != SystemColors.Control;
		}
		public void Reset()
		{
			UseAntialiasing = true;
			MeasurementUnit = MeasurementUnit.Metric;
			BackColor = SystemColors.Control;
			// The trackers style is set on the field directly, so unlike the other resets it
			// triggers no refresh.
			m_TrackersStyle = TrackersStyle.SlimGreen;
		}
		#endregion

		#region private stuff
		/// <summary>
		/// The Update methods are called directly, with no history record, so the settings editor's
		/// cancel is handled by the edited copy rather than by undo.
		/// </summary>
		internal void InitFromSettings(NSettings source)
		{
			// mirror_flip() edit operation is NOT recordable - because there is no change to the
			// data, but only creation a new instance of the data
			// since this operation happens only in property grid, it is mandatory to remember what's
			// the original settings, because of the dual cancel behaviour

			// this reason nukes the idea of using UpdateField on the NDocumentHistory stub.

			// we have to update directly the fields, calling the NSettings properties.
			// to be sure that all the document is refreshed to reflect a new settings,
			// we go through the properties of the settings

			UpdateUseAntialiasing(source.UseAntialiasing);
			UpdateMeasurementUnit(source.MeasurementUnit);
			UpdateBackColor(source.BackColor);
			UpdateTrackersStyle(source.m_TrackersStyle);
		}
		
		
		/// <summary>
		/// Each Update method does nothing when the value is unchanged, and skips the refresh while
		/// no manager is bound.
		/// </summary>
		internal void UpdateMeasurementUnit(MeasurementUnit newMU)
		{
			if (m_MeasurementUnit == newMU)
				return;
			m_MeasurementUnit = newMU;
			if (m_Manager != null)
				m_Manager.UpdateDocumentsMeasurementUnit();
		}

		internal void UpdateUseAntialiasing(bool bUseAntialiasing)
		{
			if (m_bUseAntialiasing == bUseAntialiasing)
				return;
			m_bUseAntialiasing = bUseAntialiasing;
			if (m_Manager != null)
				m_Manager.Refresh();
		}

		internal void UpdateTrackersStyle(TrackersStyle style)
		{
			if (m_TrackersStyle == style)
				return;
			m_TrackersStyle = style;
			if (m_Manager != null)
				m_Manager.Refresh();
		}

		internal void UpdateBackColor(Color color)
		{
			if (m_BackColor == color)
				return;
			m_BackColor = color;
			if (m_Manager != null)
				m_Manager.m_DiagramPanel.BackColor = m_BackColor;
		}
		#endregion
	}
}
