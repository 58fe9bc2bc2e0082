/*
 * A Windows Forms document that extends NDocument with tracker collections for nodes, links and
 * connectors, a clipboard, and WinForms selection, interactivity and state objects. The tracker
 * collections are passed into the node, link and connector collections when those are built. This
 * happens both in the normal constructor and in CreateNonSerializedObjects, which the
 * deserialization constructor uses to rebuild the parts not stored. Painting, dirty marking,
 * transformation changes and measurement-unit changes each run the base behaviour and extend it to
 * the trackers or the clipboard.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;

using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Diagram.Links;
using ZenlaRen.Diagram.Nodes;
using ZenlaRen.Diagram.Connectors;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram.WinForm
{
	[Serializable()]
	public class NWinFormDocument : NDocument
	{
		internal NClipboard				m_Clipboard;

		/// <summary>
		/// Trackers are rebuilt rather than serialized; CreateNonSerializedObjects recreates them
		/// after loading.
		/// </summary>
		[NonSerialized()][NChildField()]
		internal NNodeTrackerCollection		m_arrNodeTrackers;
		[NonSerialized()][NChildField()]
		internal NLinkTrackerCollection		m_arrLinkTrackers;
		[NonSerialized()][NChildField()]
		internal NConnectorTrackerCollection	m_arrConnectorTrackers;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public NWinFormDocument() : base()
		{
			m_arrNodeTrackers		= new NNodeTrackerCollection();
			m_arrLinkTrackers		= new NLinkTrackerCollection();
			m_arrConnectorTrackers	= new NConnectorTrackerCollection();

			// The trackers must exist before this point, since each object collection is built
			// around its tracker collection.
			m_arrNodes				= new NNodeCollection( m_arrNodeTrackers );
			m_arrLinks				= new NLinkCollection( m_arrLinkTrackers );
			m_arrConnectors		= new NConnectorCollection( m_arrConnectorTrackers );

			// creates clipboard
			m_Clipboard = new NClipboard();

			m_Selection = new NWinFormSelection();
			m_Interactivity = new NWinFormInteractivity();
			m_State = new NDocumentState( WindowsFormsType.WinForms );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public NWinFormDocument( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			// Trackers, collections and helper objects are rebuilt before the saved state is
			// loaded into them.
			CreateNonSerializedObjects();
			m_State = new NDocumentState( WindowsFormsType.WinForms );
			m_State.UpdateBackpointers( this );

			int iSize							= (int)info.GetValue( "size", typeof( int ) );
			// The document contents are stored as a memory stream in the serialization info.
			// Rewinding to 0 makes LoadDocument read from the start, whatever position the stream
			// was left at.
			MemoryStream stream					= (MemoryStream)info.GetValue( "stream", typeof( MemoryStream ) );
			stream.Seek( 0, SeekOrigin.Begin );

			IFormatter formatter				= new BinaryFormatter();
			m_State.LoadDocument( stream, formatter );

			NReflectorReplicator  cloner		= new NReflectorReplicator();
			// This replicator pass runs after loading, so it operates on the loaded content.
			cloner.CreateNonSerializedObjects( this );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void CreateNonSerializedObjects()
		{
			m_arrNodeTrackers		= new NNodeTrackerCollection();
			m_arrLinkTrackers		= new NLinkTrackerCollection();
			m_arrConnectorTrackers	= new NConnectorTrackerCollection();

			m_arrNodes				= new NNodeCollection( m_arrNodeTrackers );
			m_arrLinks				= new NLinkCollection( m_arrLinkTrackers );
			m_arrConnectors		= new NConnectorCollection( m_arrConnectorTrackers );

			m_Selection				= new NWinFormSelection();
			m_Interactivity			= new NWinFormInteractivity();
			m_State					= new NDocumentState( WindowsFormsType.WinForms );

			base.CreateNonSerializedObjects();
		}

		//========================================================================
		[Category( "Attribuites" )]
		[Description( "Gives you access to the document selection" )]
		public NWinFormSelection Selection
		{
			// The getter casts, so m_Selection must hold an NWinFormSelection.
			get{ return (NWinFormSelection)m_Selection; }
			set
			{
				m_Selection = value;
				// UpdateBackpointers ties the new selection to this document; a null value throws
				// here.
				m_Selection.UpdateBackpointers( this );
			}
		}

		[Category( "Attribuites" )]
		[Description( "Gives you access to the document interactivity" )]
		public NWinFormInteractivity Interactivity
		{
			get{ return (NWinFormInteractivity)m_Interactivity; }
			set
			{
				m_Interactivity = value;
				m_Interactivity.UpdateBackpointers( this );
			}
		}
		//========================================================================
		[Category( "Attribuites" )]
		[Description( "Gives you access to the document clipboard manager" )]
		public NClipboard Clipboard
		{
			get{ return m_Clipboard; }
			set
			{
				m_Clipboard = value;
				m_Clipboard.UpdateBackpointers( this );
			}
		}

		//========================================================================
		public override void Clear()
		{
			// Trackers are cleared before base.Clear runs.
			m_arrNodeTrackers.Clear();
			m_arrLinkTrackers.Clear();
			m_arrConnectorTrackers.Clear();
			base.Clear();
		}

		public override void Reset()
		{
			base.Reset();
			m_Clipboard.Reset();
		}

		//========================================================================
		// ZenlaRen calls this method to paint
		internal override void Paint( Graphics g, bool bSmartPaint )
		{
			// When painting is disabled, nothing is drawn and device objects are left as they are.
			if (!m_bCanPaint)
				return;

			// Any exception raised during a paint pass is caught and dropped.
			try
			{
				// The call order sets the layering: objects first, then trackers over them, then
				// the view's own drawing, and finally the interactive operation feedback on top.
				// Unused device resources are released last.
				ClipWithMargins( g, false );
				m_ZOrder.PaintObjects( bSmartPaint );
				m_ZOrder.PaintTrackers( g, bSmartPaint );
				m_View.Paint( g );
				((NWinFormInteractivity)m_Interactivity).PaintOperations( g );
				m_Device.DisposeUnusedObjects();
			}
			catch( System.Exception )
			{
			}
		}

		internal override void MakeDirtyByRect( NGRectangle rect )
		{
			ArrayList arrDrawables	= GetObjects( VisualObjectMask.All );
			foreach( NVisualObject node in arrDrawables )
			{
				// Objects are dirtied only when their dirty rectangle overlaps the given one,
				// while every tracker returned for the rectangle is dirtied without a further
				// test.
				if (node.m_DirtyRect.IntersectsWith( rect.RectF ))
					node.m_bDirty	= true;
			}

			// Do the same for the Trackers
			arrDrawables			= m_ZOrder.GetTrackersFromRect( rect, VisualObjectMask.All );
			foreach( NTrackerBase nodeTracker in arrDrawables )
			{
				nodeTracker.m_bDirty = true;
			}
		}

		//========================================================================
		// Call this function to forcify trackers to update
		internal override void OnTransformationChanged()
		{
			base.OnTransformationChanged();

			// Each foreach casts its elements to the named tracker type, so each collection must
			// hold only that type.
			foreach( NRectTracker nodeTracker in m_arrNodeTrackers )
			{
				nodeTracker.UpdateFromTarget();
			}
			foreach( NMultiPointTracker linkTracker in m_arrLinkTrackers )
			{
				linkTracker.UpdateFromTarget();
			}
			foreach( NPointTracker connectorTracker in m_arrConnectorTrackers )
			{
				connectorTracker.UpdateFromTarget();
			}
		}

		internal override void UpdateMeasurementUnit( NMeasureUnitConverter conv )
		{
			// The converter's current setting is saved and restored around the clipboard
			// conversion, so base.UpdateMeasurementUnit receives it unchanged. The clipboard is
			// converted from the document's current unit to the manager's setting.
			conv.StoreConvertion();
			conv.SetConvertion( m_MeasurementUnit, m_Manager.m_Settings.m_MeasurementUnit );
			m_Clipboard.OnMeasurementUnitChanged( conv );
			conv.RestoreConvertion();

			base.UpdateMeasurementUnit( conv );
		}

		internal override void UpdateDocumentContext()
		{
			UpdateMeasurementUnit( m_Manager.m_UnitConverter );
			FireUpdateViewComponents();
			m_ZOrder.RebuildZOrder();
			m_arrLinks.m_BridgeController.UpdateTotal();
			((NWinFormInteractivity)m_Interactivity).ActiveOperation	= ((NWinFormInteractivity)m_Interactivity).m_ActiveOperation;

			// Refresh runs last, so it reflects the rebuilt z-order and bridges.
			m_Manager.Refresh();
		}
	}
}
