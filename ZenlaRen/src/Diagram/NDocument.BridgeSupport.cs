using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ZenlaRen.Graphics2D;
using ZenlaRen.Diagram.Links;

namespace ZenlaRen.Diagram
{
	public enum BridgeStyle
	{
		/// <summary>
		/// No bridge
		/// </summary>
		None,

		/// <summary>
		/// Bridge in form of arc
		/// </summary>
		Arc,

		/// <summary>
		/// Bridge in form of roof
		/// </summary>
		Roof,

		/// <summary>
		/// Tiny rectangle bridge
		/// </summary>
		SemiRectangle,

		/// <summary>
		/// Violation of link lines.
		/// </summary>
		Break
	}

	public partial class NDocument : Component
	{
		internal bool m_BridgesEnabled = true;
		internal BridgeStyle m_BridgeStyle = BridgeStyle.Arc;
		internal Size m_BridgeLength;
		internal bool m_IgnoreBridgesWhileSnapping;
		internal bool m_bModified;

		/// <summary>
		/// Has every link recompute its bridges and repaint.
		/// </summary>
		internal void NotifyAllLinks()
		{
			if (m_arrLinks == null)
				return;
			m_arrLinks.m_BridgeController.UpdateTotal();
			foreach (NLink link in m_arrLinks)
				link.OnAfterFieldChange(ZenlaRen.History.FieldCategoryMask.AppearanceChange);
			m_Manager.SmartRefresh();
		}

		internal void SetDocumentModified(bool bModified)
		{
			m_bModified = bModified;
		}

		/// <summary>
		/// Links are refreshed when bridges are switched off or on, so they drop or regain their
		/// bridges.
		/// </summary>
		public bool BridgesEnabled
		{
			get
			{
				return m_BridgesEnabled;
			}
			set
			{
				if (value == m_BridgesEnabled)
					return;

				m_BridgesEnabled = value;

				// Refreshing here lets links drop the bridges they already drew.
				NotifyAllLinks();

				SetDocumentModified(true);
			}
		}
		
		public BridgeStyle BridgeStyle
		{
			get 
			{
				return m_BridgeStyle;
			}
			set 
			{
				if (value == m_BridgeStyle)
					return;

				m_BridgeStyle = value;

				NotifyAllLinks();

				SetDocumentModified(true);

			}
		}
		
		public Size BridgeLength
		{
			get
			{
				return m_BridgeLength;
			}
			set
			{
				if (value == m_BridgeLength)
					return;

				m_BridgeLength = value;
				
				// A negative width still stores the value and marks the document modified, but
				// does not refresh the links.
				if (m_BridgeLength.Width >= 0)
					NotifyAllLinks();
					
				SetDocumentModified(true);
			}
		}
		
		public bool AreBridgesIgnorableWhileSnapping
		{
			get
			{
				return m_IgnoreBridgesWhileSnapping;
			}
			set
			{
				// The document is marked modified only, because this setting does not change how
				// links are drawn.
				if (value == m_IgnoreBridgesWhileSnapping)
					return;

				m_IgnoreBridgesWhileSnapping = value;

				SetDocumentModified(true);
			}
		}	
	}
}
