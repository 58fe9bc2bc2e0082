using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Trackers
{
	/// <summary>
	/// The owner of the trackers: it gives them the painting style and collects
	/// the areas they leave dirty.
	/// </summary>
	public interface INTrackerController
	{
		TrackersStyle GetTrackerStyle();
		void AccumulateInvalidRect(RectangleF rect);
	}

	/// <summary>
	/// An object that a tracker can drag. The index is the gripper being dragged.
	/// </summary>
	public interface INTrackerTarget
	{
		void OnStartTracking(int index, PointF pt);
		void OnTracking(bool bFirst, int index, PointF pt);
		void OnEndTracking(int index, PointF pt);
		void SetTracker(NTrackerBase tracker);
		NTrackerBase GetTracker();
		bool GetCursor(int index, PointF point, ref Cursor cursor);
	}

	/// <summary>
	/// A target with rectangular bounds (nodes), in view coordinates.
	/// </summary>
	public interface INRectTrackerTarget
	{
		RectangleF GetBounds();
		void SetBounds(RectangleF rcView, RectTrackerGrippers gripper);
		bool MustPaintInverted();
		bool IsXSizeable();
		bool IsYSizeable();
		bool IsXMoveable();
		bool IsYMoveable();
	}

	/// <summary>
	/// A target that is a single point (connectors), in view coordinates.
	/// </summary>
	public interface INPointTrackerTarget
	{
		PointF GetPoint();
		void SetLocation(PointF ptView);
		bool IsXMoveable();
		bool IsYMoveable();
	}

	/// <summary>
	/// A target made of several points (line links); GetPoints returns PointF values.
	/// </summary>
	public interface INMultiPointTrackerTarget
	{
		ArrayList GetPoints();
		bool IsBasePoint(int index);
		bool IsXMoveable(int index);
		bool IsYMoveable(int index);
		void SetLocation(int index, PointF pt);
	}
}
