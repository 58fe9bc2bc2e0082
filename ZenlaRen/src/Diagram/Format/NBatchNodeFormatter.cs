using System.Collections;
using System.Drawing;

using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Changes many nodes at once as one undo step with refresh locked, so the view redraws once at
	/// the end.
	/// </summary>
	internal class NBatchNodeFormatter
	{
		// construction
		public NBatchNodeFormatter()
		{
		}
		
		// size
		public void ChangeNodesSize(ArrayList nodes, SizeF newSize)
		{
			// validate
			if(nodes.Count == 0)
			{
				return;
			}

			// All nodes are assumed to share the document of the first one; an empty list returns
			// early, before any lock or batch.
			NDocument doc = ((NNode)nodes[0]).m_Document;

			// lock refresh
			doc.m_Manager.LockRefresh = true;

			// a history batch
			doc.m_History.StartBatch(NDocumentHistory.s_sNodesSize);

			// change shapes size
			foreach(NNode node in nodes)
			{
				node.SetSize(newSize);
			}

			// end history batch
			doc.m_History.EndBatch();

			// unlock refresh
			doc.m_Manager.LockRefresh = false;
		}

		// shapes style
		public void ChangeShapeStyle(ArrayList shapes, ShapeStyle newStyle)
		{
			// validate
			if(shapes.Count == 0)
			{
				return;
			}

			NDocument doc = ((NNode)shapes[0]).m_Document;

			// lock refresh
			doc.m_Manager.LockRefresh = true;

			// a history batch
			doc.m_History.StartBatch(NDocumentHistory.s_sShapesStyle);

			// change shapes style
			foreach(NShapeNode node in shapes)
			{
				node.Style = newStyle;
			}

			// end history batch
			doc.m_History.EndBatch();

			// unlock refresh
			doc.m_Manager.LockRefresh = false;
		}
	}
}
