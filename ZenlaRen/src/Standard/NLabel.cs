/*
 * A chart plane label that places its text by percentage margins of the camera surface and draws
 * it through an NText, either flat in 2D or in 3D at a small depth. Init must run first, because
 * it creates the text properties and interactivity object that rendering and the header and footer
 * presets use. The parent link is not serialized, so Clone and UpdateBackpointers set it again.
 * The controller methods use the label's last position in a parent NRebindableArrayList as its
 * index. Type conversion climbs the parent chain when the label is not of the requested type
 * itself.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Utility;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// NLabel objects support chart plane labels, in 2D and 3D.
	/// </summary>
	/// <since>5.3</since>
	/// <seealso cref="NInteractivity"/>
	/// <seealso cref="NLabelCollection"/>
	/// <seealso cref="NText"/>
	[Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
	public class NLabel : ICloneable, INInteractivityCallback, INRebindable, INRebindableParent
	{
		/// <since>5.3.2</since>
		public NLabel()
		{
			// Init runs before the text is set; this constructor uses an empty string rather than
			// null for the text.
			Init();
			m_sText = "";
		}

		/// <since>5.3</since>
		public NLabel(string text)
		{
			Init();
			m_sText = text;
		}



		#region Properties
		/// <since>5.3.2</since>
		[Category("Text"), Description("The text displayed by the label")]
		public string Text
		{
			get { return m_sText; }
			set { m_sText = value; }
		}

		/// <since>5.3.2</since>
		[Category("Position"), Description("The horizontal position (or origin point) of the label object"), DefaultValue(50f)]
		public float HorizontalMargin
		{
			get { return m_fHorizontalMargin; }
			set { m_fHorizontalMargin = value; }
		}

		/// <since>5.3.2</since>
		[Category("Position"), Description("The vertical position (or origin point) of the label object"), DefaultValue(50f)]
		public float VerticalMargin
		{
			get { return m_fVerticalMargin; }
			set { m_fVerticalMargin = value; }
		}


		/// <since>3.1</since>
		[Category("Text"), Description("Gives you access to the NText applied on the label's text")]
		public NText TextProps
		{
			get { return m_TextProps; }
			set { m_TextProps = value; }
		}

		/// <since>3.1</since>
		[Category("Attributes"), Description("Gives you access to the NInteractivity object associated with the label")]
		public NInteractivity Interactivity
		{
			get { return m_Interactivity; }
			set { m_Interactivity = value; }
		}
		#endregion


		#region INRebindable members
		/// <since>5.3.2</since>
		public object Clone()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			NLabel p = (NLabel)replicator.Replicate(this);
			// The copy is pointed at the same parent as this label, because the parent field is
			// marked NonSerialized.
			p.UpdateBackpointers(m_Parent);
			return p;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanConvertTo(Type parentType)
		{
			// Succeeds when the label itself has the requested type; otherwise it asks the parent,
			// so the check can climb every ancestor. With no parent and no match it returns false.
			if (parentType.IsInstanceOfType(this))
				return true;

			if (m_Parent != null && m_Parent.CanConvertTo(parentType))
				return true;

			return false;
		}

		/// <since>5.3.2</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ConvertTo(Type parentType)
		{
			// Follows the same order as CanConvertTo: the label itself, then the parent's
			// conversion, then null when neither applies.
			if (parentType.IsInstanceOfType(this))
				return this;

			if ((m_Parent != null) && m_Parent.CanConvertTo(parentType))
				return m_Parent.ConvertTo(parentType);

			return null;
		}
		#endregion

		#region INRebindableParent members
		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			// The parent is stored before the replicator updates the back pointers inside the
			// label.
			m_Parent = parent;
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, this);
		}

		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			m_Parent = null;
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
		}

		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}
		#endregion


		#region NController Related Members
		/// <since>5.3.6</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetEventDescription(int nID)
		{
			// Without a parent the label has no index, so the description is empty.
			if (m_Parent == null)
				return "";

			// A parent that is not an NRebindableArrayList gives null here, and then no
			// description is returned.
			NRebindableArrayList parent = m_Parent as NRebindableArrayList;
			if (parent == null)
				return "";

			StringBuilder eventDescription = new StringBuilder();

			eventDescription.Append("<Label> <parameter value = \"");
			eventDescription.AppendFormat("{0:}\"", parent.LastIndexOf(this));
			eventDescription.Append("/>\t</Label>");

			return eventDescription.ToString();
		} 

		/// <since>5.3.2</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ChartElement GetChartElement()
		{
			return ChartElement.Label;
		}
	
		/// <since>5.3.6</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetObjectDescription(int nID, ref NObjectDescription objectDescription)
		{
			NRebindableArrayList parent = m_Parent as NRebindableArrayList;

			if (parent == null)
			{
				// Without a list parent the description is cleared to no object, ChartElement.None
				// and no indices, so a caller can tell that nothing matched.
				objectDescription.m_Object = null;
				objectDescription.m_nChartElement = ChartElement.None;
				objectDescription.m_arrIndices = null;
				
				return;
			}

			objectDescription.m_Object = this;
			objectDescription.m_nChartElement = ChartElement.Label;

			// A single index: the label's last position in its parent list.
			objectDescription.m_arrIndices = new int[1];
			objectDescription.m_arrIndices[0] = parent.LastIndexOf(this);				
		}
		#endregion

		#region Render methods
		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Render2D(NGraphicsDeviceBase device)
		{
			Size size = device.CameraSurfaceDimensions;
			// Margins are percentages of the last pixel on each axis. On an 801 by 601 surface,
			// margins of 50 and 6 give x = 50 * 800 / 100 = 400 and y = 6 * 600 / 100 = 36.
			PointF location = new PointF(m_fHorizontalMargin * (size.Width - 1) / 100, m_fVerticalMargin * (size.Height - 1) / 100);
			
			device.SetEventSink(m_Interactivity, 0);

			m_TextProps.Render2D(device, location, m_sText);
		}

		/// <since>5.3.3</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Render(NGraphicsDeviceBase device)
		{
			// set up render parameters
			NVector location = new NVector();
			Size size = device.CameraSurfaceDimensions;
			// Uses the same percentage mapping as Render2D, so a label appears at the same x and y
			// in 2D and 3D.
			location.x = m_fHorizontalMargin * (size.Width - 1) / 100;
			location.y = m_fVerticalMargin * (size.Height - 1) / 100;
			// A small positive depth puts the text just off the z = 0 plane instead of on it.
			location.z = 0.001f;

			device.SetEventSink(m_Interactivity, 0);

			m_TextProps.Render(device, null, location, m_sText);
		}
		#endregion

		#region Init methods
		// helper routines - supports header and footer label initialization
		// Init method common to all constructors.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Init()
		{
			// Both margins start at 50, which keeps the DefaultValue(50f) attributes on the margin
			// properties true.
			m_fHorizontalMargin = 50;
			m_fVerticalMargin = 50;

			m_TextProps = new NText();
			// By default the text gets a visible backplane, inflated by a 6 by 6 size, and a 12
			// point Arial font.
			m_TextProps.Backplane.Inflate = new SizeF(6, 6);
			m_TextProps.Backplane.Visible = true;
			m_TextProps.Font = new Font("Arial", 12);

			m_Interactivity = new NInteractivity();
		}

		/// <summary>
		/// Call only after Init, since it writes into the NText that Init creates. It aligns the
		/// text to the top, 6 percent down, centered horizontally and bold.
		/// </summary>
		internal void InitAsHeader()
		{
			// Setting default properties for header label.
			m_TextProps.VertAlign = VertAlign.Top;
			m_fVerticalMargin = 6;

			m_TextProps.HorzAlign = HorzAlign.Center;
			m_fHorizontalMargin = 50;

			m_TextProps.Font = new Font("Arial", 12, FontStyle.Bold);
		}

		/// <summary>
		/// The opposite of the header preset: the text is aligned to the bottom at 94 percent, so
		/// header and footer sit 6 percent from opposite edges.
		/// </summary>
		internal void InitAsFooter()
		{
			// Setting default properties for footer label.
			m_TextProps.VertAlign = VertAlign.Bottom;
			m_fVerticalMargin = 94;

			m_TextProps.HorzAlign = HorzAlign.Center;
			m_fHorizontalMargin = 50;

			m_TextProps.Font = new Font("Arial", 12, FontStyle.Bold);
		}
		#endregion
		
		#region Data members
		protected float m_fHorizontalMargin;
		protected float m_fVerticalMargin;

		protected string m_sText;
		protected NText m_TextProps;
		protected NInteractivity m_Interactivity;

		/// <summary>
		/// Not serialized, so after deserialization the parent must be restored through SetParent
		/// or UpdateBackpointers before GetEventDescription, GetObjectDescription or the
		/// parent-chain conversions can use it.
		/// </summary>
		[NonSerialized] 
		protected INRebindableParent m_Parent;
		#endregion
   
	}//// NLabel
}
