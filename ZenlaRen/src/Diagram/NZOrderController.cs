using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using ZenlaRen.Geometry;
using ZenlaRen.History;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Keeps the nodes and links of a document in paint order and finds objects and trackers
	/// under a point or in a rectangle (view coordinates).
	/// </summary>
	/// <remarks>
	/// Lower indices are nearer the front: the last object is painted first, hit tests start at
	/// index 0. Every object's index is written to its m_nZOrder. Connectors are painted by their
	/// links and are hit before the other objects. Reordering is recorded in history as the list
	/// of object ids.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NZOrderController : INRebindable, INHistoryTarget
	{
		internal ArrayList m_Objects;
		internal Guid[] m_OrderIds;
		internal Guid m_UID;
		internal NDocument m_Document;
		internal INRebindableParent m_Parent;

		public NZOrderController()
		{
			m_Objects = new ArrayList();
			m_OrderIds = new Guid[0];
			m_UID = Guid.NewGuid();
		}

		#region INRebindable members

		public void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));
		}

		public void ClearBackpointers()
		{
			m_Parent = null;
			m_Document = null;
		}

		public void CreateNonSerializedObjects()
		{
		}

		public INRebindableParent GetParent() { return m_Parent; }

		public void SetParent(INRebindableParent parent) { m_Parent = parent; }

		#endregion

		#region INHistoryTarget members

		public Guid GetGUID() { return m_UID; }

		public void OnFieldChange(string fieldName, FieldCategoryMask change)
		{
			// History put back an earlier order: the objects take their places from the ids.
			Hashtable order = new Hashtable();
			for (int i = 0; i < m_OrderIds.Length; i++)
				order[m_OrderIds[i]] = i;
			foreach (NZOrderVisualObject obj in m_Objects)
			{
				if (order.ContainsKey(obj.m_UID))
					obj.m_nZOrder = (int)order[obj.m_UID];
			}
			RebuildZOrder();
			m_Document.m_arrLinks.m_BridgeController.UpdateTotal();
			InvalidateAll();
		}

		public void OnNestedFieldChange(string fieldName, string[] nestedObjectPath) { }

		public void OnStateChange() { OnFieldChange("m_OrderIds", FieldCategoryMask.ZOrder); }

		public void OnNestedStateChange(string[] nestedObjectPath) { }

		public void OnAfterAdd() { }

		public void OnBeforeDelete() { }

		#endregion

		#region order

		public int Count
		{
			get { return m_Objects.Count; }
		}

		public object GetByIndex(int index)
		{
			return m_Objects[index];
		}

		public void Clear()
		{
			m_Objects.Clear();
			m_OrderIds = new Guid[0];
		}

		/// <summary>
		/// Takes the nodes and links of the document in the order of their m_nZOrder. An object
		/// not yet in the order goes in front of the one that has its index, so a new object
		/// (index 0) comes to the front and a loaded document keeps its stored order.
		/// </summary>
		public void RebuildZOrder()
		{
			Hashtable previous = new Hashtable();
			for (int i = 0; i < m_Objects.Count; i++)
				previous[m_Objects[i]] = i;

			ArrayList all = new ArrayList();
			all.AddRange(m_Document.m_arrNodes.m_Collection);
			all.AddRange(m_Document.m_arrLinks.m_Collection);
			object[] keys = new object[all.Count];
			for (int i = 0; i < all.Count; i++)
			{
				NZOrderVisualObject obj = (NZOrderVisualObject)all[i];
				keys[i] = new long[] { obj.m_nZOrder, previous.ContainsKey(obj) ? (int)previous[obj] : -1, i };
			}
			object[] objects = all.ToArray();
			Array.Sort(keys, objects, new NZOrderKeyComparer());

			m_Objects = new ArrayList(objects);
			StoreOrder();
		}

		public bool SendToBack(NZOrderVisualObject obj)
		{
			int index = m_Objects.IndexOf(obj);
			if (index < 0 || index == m_Objects.Count - 1)
				return false;
			MoveObject(obj, m_Objects.Count - 1, NDocumentHistory.s_sSendToBack);
			return true;
		}

		public bool BringToFront(NZOrderVisualObject obj)
		{
			int index = m_Objects.IndexOf(obj);
			if (index <= 0)
				return false;
			MoveObject(obj, 0, NDocumentHistory.s_sBringToFront);
			return true;
		}

		public void SetObjectZOrder(NZOrderVisualObject obj, int zorder)
		{
			if (!m_Objects.Contains(obj))
				return;
			zorder = Math.Max(0, Math.Min(zorder, m_Objects.Count - 1));
			MoveObject(obj, zorder, NDocumentHistory.s_sSetObjectZOrder);
		}

		void MoveObject(NZOrderVisualObject obj, int index, string sHistoryName)
		{
			NDocumentHistory history = m_Document.m_History;
			history.StartSingleTargetBatch(this, sHistoryName);
			history.RecordFieldChange(this, "m_OrderIds");
			m_Objects.Remove(obj);
			m_Objects.Insert(index, obj);
			StoreOrder();
			history.EndBatch();
		}

		void StoreOrder()
		{
			m_OrderIds = new Guid[m_Objects.Count];
			for (int i = 0; i < m_Objects.Count; i++)
			{
				NZOrderVisualObject obj = (NZOrderVisualObject)m_Objects[i];
				obj.m_nZOrder = i;
				m_OrderIds[i] = obj.m_UID;
			}
		}

		#endregion

		#region hit tests

		/// <summary>
		/// The visible objects of the mask that the rectangle touches, front ones first.
		/// </summary>
		public ArrayList GetFromRect(RectangleF rect, VisualObjectMask mask)
		{
			ArrayList result = new ArrayList();
			foreach (NVisualObject obj in GetObjects(mask))
			{
				if (obj.m_bVisible && obj.HitTest(rect))
					result.Add(obj);
			}
			return result;
		}

		public NVisualObject GetFirstFromPoint(PointF pt, VisualObjectMask mask, bool skipNonSelectable)
		{
			foreach (NVisualObject obj in GetObjects(mask))
			{
				if (!obj.m_bVisible || (skipNonSelectable && !obj.m_bSelectable))
					continue;
				if (obj.HitTest(pt))
					return obj;
			}
			return null;
		}

		public NNode GetFirstSelectableNode()
		{
			return GetNextSelectableNode(-1);
		}

		/// <summary>
		/// The next selectable node behind the z-order index, starting again at the front after
		/// the last one.
		/// </summary>
		public NNode GetNextSelectableNode(int zorder)
		{
			int count = m_Objects.Count;
			for (int i = 1; i <= count; i++)
			{
				int index = zorder + i;
				if (zorder >= 0)
					index %= count;
				if (index >= count)
					break;
				NNode node = m_Objects[index] as NNode;
				if (node != null && node.m_bVisible && node.m_bSelectable)
					return node;
			}
			return null;
		}

		/// <summary>
		/// The first tracker whose gripper is under the point; else the first whose bounds are.
		/// </summary>
		public NTrackerBase GetFirstTrackerFromPoint(PointF pt, VisualObjectMask mask)
		{
			ArrayList trackers = GetTrackers(mask);
			foreach (NTrackerBase tracker in trackers)
			{
				if (tracker.HitTest(pt, TrackerPart.Gripper))
					return tracker;
			}
			foreach (NTrackerBase tracker in trackers)
			{
				if (tracker.HitTest(pt, TrackerPart.Bound))
					return tracker;
			}
			return null;
		}

		public ArrayList GetTrackersFromRect(NGRectangle rect, VisualObjectMask mask)
		{
			ArrayList result = new ArrayList();
			foreach (NTrackerBase tracker in GetTrackers(mask))
			{
				if (tracker.GetTrackerBounds().IntersectsWith(rect.RectF))
					result.Add(tracker);
			}
			return result;
		}

		ArrayList GetObjects(VisualObjectMask mask)
		{
			ArrayList result = new ArrayList();
			if (NVisualObject.MaskIncludesConnectors(mask))
				result.AddRange(m_Document.m_arrConnectors.m_Collection);
			bool bNodes = NVisualObject.MaskIncludesNodes(mask);
			bool bLinks = NVisualObject.MaskIncludesLinks(mask);
			foreach (NVisualObject obj in m_Objects)
			{
				if ((bNodes && obj is NNode) || (bLinks && obj is NLink))
					result.Add(obj);
			}
			return result;
		}

		ArrayList GetTrackers(VisualObjectMask mask)
		{
			ArrayList result = new ArrayList();
			foreach (NVisualObject obj in GetObjects(mask))
			{
				if (obj.GetTracker() != null)
					result.Add(obj.GetTracker());
			}
			return result;
		}

		#endregion

		#region painting

		/// <summary>
		/// Paints all shadows, then the objects, from the back to the front; with smartPaint only
		/// the dirty ones. Painted objects are clean afterwards.
		/// </summary>
		public void PaintObjects(bool bSmartPaint)
		{
			for (int i = m_Objects.Count - 1; i >= 0; i--)
				((NVisualObject)m_Objects[i]).Paint(RenderPass.Shadow, bSmartPaint);
			for (int i = m_Objects.Count - 1; i >= 0; i--)
				((NVisualObject)m_Objects[i]).Paint(RenderPass.Appearance, bSmartPaint);

			foreach (NVisualObject obj in m_Objects)
				obj.m_bDirty = false;
			foreach (NVisualObject obj in m_Document.m_arrConnectors)
				obj.m_bDirty = false;
		}

		public void PaintTrackers(Graphics g, bool bSmartPaint)
		{
			ArrayList trackers = GetTrackers(VisualObjectMask.All);
			for (int i = trackers.Count - 1; i >= 0; i--)
			{
				NTrackerBase tracker = (NTrackerBase)trackers[i];
				tracker.Paint(g, bSmartPaint);
				tracker.m_bDirty = false;
			}
		}

		void InvalidateAll()
		{
			foreach (NVisualObject obj in m_Objects)
			{
				obj.m_bDirty = true;
				m_Document.m_Manager.AccumulateInvalidRect(obj.m_DirtyRect);
			}
			m_Document.m_Manager.SmartRefresh();
		}

		#endregion

		/// <summary>
		/// Orders by z-order index, then an object new to the order before one already in it,
		/// then by the previous place.
		/// </summary>
		class NZOrderKeyComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				long[] a = (long[])x, b = (long[])y;
				for (int i = 0; i < a.Length; i++)
				{
					if (a[i] != b[i])
						return a[i] < b[i] ? -1 : 1;
				}
				return 0;
			}
		}
	}
}
