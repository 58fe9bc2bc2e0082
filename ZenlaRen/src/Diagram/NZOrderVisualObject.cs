/*
 * Adds a z-order index to diagram objects and keeps it in step with the document's z-order list,
 * which performs the reordering. Each change that the list accepts raises an AppearanceChange, so
 * the object is redrawn without regenerating paths.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using ZenlaRen.Graphics2D;
using ZenlaRen.History;

namespace ZenlaRen.Diagram
{
	[Serializable]
	public abstract class NZOrderVisualObject : NVisualObject
	{
		[NContextField]
		internal int			m_nZOrder;

		internal NZOrderVisualObject()
		{
			m_nZOrder	=	0;
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnAfterAdd()
		{
			m_Document.m_ZOrder.RebuildZOrder();
			base.OnAfterAdd();
		}
		///////////////////////////////////////////////////////////////////////////////
		public virtual void SendToBack()
		{
			// No redraw is requested when the list reports no change.
			if( !m_Document.m_ZOrder.SendToBack( this ) )	return;
			OnAfterFieldChange( FieldCategoryMask.AppearanceChange );
		}

		public virtual void BringToFront()
		{
			if( !m_Document.m_ZOrder.BringToFront( this ) )	return;
			OnAfterFieldChange( FieldCategoryMask.AppearanceChange );
		}
		
		/// <summary>
		/// BringForward lowers the index by one and SendBackward raises it, both going through the
		/// clamping ZOrder setter.
		/// </summary>
		public virtual void BringForward()
		{
			ZOrder	-=	1;
		}

		public virtual void SendBackward()
		{
			ZOrder	+=	1;
		}

		[Category("Z Order"), Description("Controls the object Z index.")]
		public virtual int ZOrder 
		{
			get
			{ 
				return m_nZOrder;
			}
			// Clamps to 0..Count-1; with 5 objects, 7 becomes 4 and -2 becomes 0. An index equal
			// to the current one returns without touching the list.
			set
			{
				if( value < 0 ) value = 0;
				if( value >= m_Document.m_ZOrder.Count ) value = m_Document.m_ZOrder.Count-1;
				if( value == m_nZOrder ) return;
				m_Document.m_ZOrder.SetObjectZOrder( this, value );
				OnAfterFieldChange( FieldCategoryMask.AppearanceChange );
			}
		}
	}
}
