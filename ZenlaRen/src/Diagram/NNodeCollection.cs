using System;
using System.Drawing;
using System.ComponentModel;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// <para>A collection that contains nodes.</para>
	/// </summary>
	[Serializable]
	public class NNodeCollection : NVisualObjectCollection
	{
		internal NDefaultShapeProperties m_DefaultShapeProps;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NNodeCollection()
		{
			m_DefaultShapeProps = new NDefaultShapeProperties();
		}

		internal NNodeCollection(NTrackerCollection trackers) : base(trackers)
		{
			m_DefaultShapeProps = new NDefaultShapeProperties();
		}

		[Description("Defines the default shape properties for all newly created shapes")]
		[Category("Default Settings")]
		public NDefaultShapeProperties DefaultShapeProps
		{
			get {return m_DefaultShapeProps;}
			set
			{
				m_DefaultShapeProps = value;
				m_DefaultShapeProps.UpdateBackpointers(m_Parent);
			}
		}

		public NNode this[int index]
		{
			get {return (NNode)m_Collection[index];}
		}

		/// <summary>
		/// Adds a shape with the default shape properties at the bounds (model coordinates).
		/// </summary>
		public NShapeNode AddShape(RectangleF bounds)
		{
			NShapeNode shape = new NShapeNode();
			StartAddObject(shape, NDocumentHistory.s_sAddShape);
			shape.SuspendCascadeUpdate(true);
			m_DefaultShapeProps.Apply(shape);
			// The bounds are set after the defaults so they override the default size.
			shape.Bounds = bounds;
			shape.SuspendCascadeUpdate(false);
			EndAddObject(shape);
			return shape;
		}

		/// <summary>
		/// Adds a shape of the style with the default shape properties at the bounds.
		/// </summary>
		public NShapeNode AddShape(ShapeStyle style, RectangleF bounds)
		{
			NShapeNode shape = new NShapeNode();
			StartAddObject(shape, NDocumentHistory.s_sAddShape);
			shape.SuspendCascadeUpdate(true);
			m_DefaultShapeProps.Apply(shape);
			shape.Style = style;
			shape.Bounds = bounds;
			shape.SuspendCascadeUpdate(false);
			EndAddObject(shape);
			return shape;
		}

		/// <summary>
		/// Removes the node; the connectors attached to it are detached and stay in the document.
		/// </summary>
		public bool Remove(NNode node)
		{
			if (!m_Collection.Contains(node))
				return false;

			m_Document.m_Manager.HideTextBox();
			StartDeleteObject(node, NDocumentHistory.s_sRemoveNode);
			foreach (NConnector connector in node.GetConnectors())
			{
				if (connector != null)
					connector.DetachFromNode();
			}
			EndDeleteObject(node);
			return true;
		}

		public int IndexOf(NNode node)
		{
			return m_Collection.IndexOf(node);
		}

		internal override void Reset()
		{
			base.Reset();
			m_DefaultShapeProps.Reset();
		}
	}
}
