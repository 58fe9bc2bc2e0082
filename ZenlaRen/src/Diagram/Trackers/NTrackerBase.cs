using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Trackers
{
	/// <summary>
	/// Intended for internal use, do NOT use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NTrackerBase
	{
		internal PointF							m_ptStart;
		internal bool							m_bInitialized;
		internal bool							m_bDirty;
		internal float							m_fGripSize;
		internal bool							m_bFirstTrack;
		internal bool							m_bTracking;
		internal TrackerMode					m_Mode;
		[NonSerialized] internal INTrackerController	m_Controller;
		[NonSerialized] internal INTrackerTarget		m_Target;

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public NTrackerBase(INTrackerController controller) 
		{
			m_Controller = controller;
			m_bFirstTrack = true;
			m_bTracking = false;
			m_bDirty = true;
			// Grip handles default to six units per side.
			m_fGripSize = 6;
			m_bInitialized = false;
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void Paint(Graphics g, bool bSmartPaint)
		{
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual bool GetCursor(ref Cursor cursor, PointF point)
		{
			return false;
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void Translate( NMVTranslateInfo info )
		{
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual bool HitTest(PointF point, TrackerPart trackPart)
		{
			return false;
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual RectangleF GetTrackerBounds()
		{
			return RectangleF.Empty;
		}
        
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void Start(PointF ptStart)
		{
			// Starting resets the first-track flag so the first move can be handled apart from
			// later ones.
			m_ptStart = ptStart;
			m_bFirstTrack = true;
			m_bTracking = true;
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void End(PointF ptEnd)
		{
			// Disabled mode and an empty start point mark that no drag is in progress.
			m_Mode = TrackerMode.Disabled; // to signal resizer is gone
			m_bTracking = false;
			m_ptStart = PointF.Empty; //to guarantee we are no longer tracking
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void Move(PointF pointTo)
		{
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void Resize(PointF pointTo)
		{
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual void UpdateFromTarget()
		{
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public virtual object Target
		{
			get { return m_Target; }
			set 
			{
				// Values that do not implement INTrackerTarget are stored as null, not rejected.
				m_Target = value as INTrackerTarget;
			}
		}

		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public TrackerMode Mode { get { return m_Mode; } }
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public bool FirstTrack { get { return m_bFirstTrack; } }
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public PointF StartPoint { get { return m_ptStart; } }
	}
}
