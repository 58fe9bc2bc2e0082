/*
 * Lays out one connected region of nodes by a three-phase force-directed process and writes the
 * new positions back. SymmetricalLayout copies the positions into m_arrGEMNodes and then runs
 * Insert, Arrange and Optimize, in that order. Each phase starts with VertexDataInit and then
 * moves nodes through Displace, using the impulse from ImpulseI, ImpulseA or ImpulseO. The phases
 * share the running location sum m_ptCenter, the total temperature m_nTemprature, the displacement
 * counter m_nIterationCount and the permutation m_arrMap. A node is identified by its index in
 * connectedRegion, and neighbours are mapped back to that index with IndexOf.
 */
using System;
using System.Collections;
using System.Drawing;

using ZenlaRen.Diagram;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// NGEMForceDirectedLayout class is a kind of auto-layouter: it automaticaly 
	/// changes the shape order so the total length of links will be minimal.
	/// It uses GEM (Graph EMbedder) algorithm.
	/// </summary>
	/// <seealso cref="NForceDirectedBase" >NForceDirectedBase class</seealso>
	/// <seealso cref="NSpringLayout" >NSpringLayout class</seealso>
	public class NGEMForceDirectedLayout : NForceDirectedBase
	{
		//////////////////////////////////////////////////////////////////////////
		/// delcarations

		private Queue			m_Queue;
		/// <summary>
		/// Permutation of node indices that GemSelect shuffles in place; SymmetricalLayout replaces
		/// it with a larger array when the region has more nodes than it holds.
		/// </summary>
		private int[]			m_arrMap;

		/// <summary>
		/// Scratch points used only by ImpulseA, which returns m_ptI; PointF is a struct, so the
		/// caller gets a copy.
		/// </summary>
		private PointF			m_ptI;
		private PointF			m_ptD;
		private PointF			m_ptP;

		/// <summary>
		/// Number of displacements made so far; GemSelect resets m_arrMap when it is zero, and
		/// Arrange and Optimize use it to bound their loops.
		/// </summary>
		private int				m_nIterationCount;
		/// <summary>
		/// Sum of the squared heats of all nodes; Displace keeps it current by subtracting a node's
		/// old square and adding its new one.
		/// </summary>
		private int				m_nTemprature;

		/// <summary>
		/// Sum of all node locations, not their mean; the impulse methods divide it by
		/// m_nNodesCount to get the barycenter, and Displace adds each move to it.
		/// </summary>
		private PointF			m_ptCenter;

		/// <summary>
		/// Upper bound on a single node's heat, set from the spring length at the start of each
		/// phase.
		/// </summary>
		private int				m_nMaxTemp;
		private float			m_fOscillation;
		private float			m_fRotation;

		/// <summary>
		/// Square of the spring length, kept in step with m_fSpringLength by the constructor and
		/// the LocalSpringLength setter.
		/// </summary>
		private float			m_fElensqr;


		/// <summary>
		/// Per-node working data, indexed in parallel with connectedRegion and positions.
		/// </summary>
		private NGEMNode[]		m_arrGEMNodes;

		/// <summary>
		/// Sentinel for GemBfs: passing -1 as the root continues the current search, and -1 is
		/// returned once the queue is empty.
		/// </summary>
		private int				m_nFlag;

		// Max number of nodes considered for attraction
		private static readonly int				s_nMaxAttract = 1048576;
		// A constant, bounding the amount of uninserted nodes that will be temporarily inserted
		// and then rearranged.
		private static readonly int				s_nVMax = 400;

		// Initial and final temperature for every phase Insert Arrange Optimize
		private static readonly float				s_fMaxTempI = 1;
		private static readonly float				s_fMaxTempA = 1.5F;
		private static readonly float				s_fMaxTempO = 1.5F;

		private static readonly float				s_fStartTempI = 0.3F;
		private static readonly float				s_fStartTempA = 1;
		private static readonly float				s_fStartTempO = 1;

		private static readonly float				s_fFinalTempI = 0.1F;
		private static readonly float				s_fFinalTempA = 0.02F;
		private static readonly float				s_fFinalTempO = 0;

		// The maximum number of repositionings of new nodes inserted in graph
		private static readonly float				s_fMaxIterI = 10;
		// The maximum number of rounds
		private static readonly float				s_fMaxIterA = 3;
		// The maximum number of rounds
		private static readonly float				s_fMaxIterO = 3;

		// Used in insert phase
		private static readonly float				s_fGravityI = .1F;
		private static readonly float				s_fOscillationI = .4F;
		private static readonly float				s_fRotationI = .5F;
		private static readonly float				s_fShakeI = 0.2F;

		// Used in arrange phase
		private static readonly float				s_fGravityA = .1F;
		private static readonly float				s_fOscillationA = .4F;
		private static readonly float				s_fRotationA = .9F;
		private static readonly float				s_fShakeA = .3F;
		// Used in optimize phase
		private static readonly float				s_fGravityO = .1F;
		private static readonly float				s_fOscillationO = .4F;
		private static readonly float				s_fRotationO = .9F;
		private static readonly float				s_fShakeO = .3F;
		//////////////////////////////////////////////////////////////////////////
		public NGEMForceDirectedLayout() : base()
		{
			m_nFlag = -1;
			m_ptI = new PointF();
			m_ptD = new PointF();
			m_ptP = new PointF();

			m_ptCenter = new PointF();

			m_fElensqr = (float)Math.Pow(m_fSpringLength, 2);

			m_Queue = new Queue();
			m_arrMap = new int[s_nVMax];
		}


		/// <summary>
		/// Better than direct field member usage - excludes additional calc
		/// and arrangement times.
		/// </summary>
		internal override float LocalSpringLength
		{
			set
			{
				// The setter recomputes the square along with the length, so the impulse methods
				// never read a stale m_fElensqr.
				m_fSpringLength = value;
				m_fElensqr = (float)Math.Pow(m_fSpringLength, 2);
			}
			get
			{
				return m_fSpringLength;
			}
		}

		/// <summary>
		/// Runs breadth-first search one node per call. A root other than m_nFlag starts a new
		/// search, and only a positive root clears all marks first. Each call dequeues one node and
		/// gives each unmarked neighbour the parent's mark plus one, so a mark equals BFS depth
		/// plus one. It returns the dequeued index, or m_nFlag when nothing is left.
		/// </summary>
		private int GemBfs (int root, ArrayList connectedRegion)
		{
			int us;
			int u;
			int w;
			NNode	un;
			NNode	wn;
			ArrayList	adjacent;;

			if (root != m_nFlag)
			{
				m_Queue.Clear();
				if (root > 0)
				{
					for (us = 0; us < m_nNodesCount; ++ us)
					{
						m_arrGEMNodes[us].Mark = 0;
					}
				}
				else 
				{
					root = -root;
				}
				m_Queue.Enqueue(root);
				m_arrGEMNodes[root].Mark = 1;
			}
			if (m_Queue.Count == 0) 
			{
				return m_nFlag;
			}
			us = (int)m_Queue.Dequeue();

			un = (NNode)connectedRegion[us];

			adjacent = un.GetAdjacentNodes();

			for (w = 0; w < adjacent.Count; ++w) 
			{
				wn = (NNode)adjacent[w];
				// Linear search that maps the neighbour object back to its index in the region.
				u = connectedRegion.IndexOf(wn);
				if (m_arrGEMNodes[u].Mark == 0)
				{
					m_Queue.Enqueue(u);
					m_arrGEMNodes [u].Mark = m_arrGEMNodes[us].Mark + 1;
				}
			}

			return us;
		}

		/// <summary>
		/// Picks the node whose deepest BFS level is smallest. For each start node it drains the
		/// search, and the inner loop stops early once a mark reaches the best depth found so far.
		/// For a path a-b-c, starting at a gives a deepest mark of 3, so max becomes 3. Starting at
		/// b gives 2, so b wins. Starting at c stops when b's mark of 2 is not below 2, and because
		/// w is not m_nFlag there, c is not chosen.
		/// </summary>
		private int GraphCenter(ArrayList connectedRegion)
		{
			int		v;
			int		v1  = 0;
			int		last = 0;
			int w = 0;
			int max = m_nNodesCount+1;

			for (v = 0; v < m_nNodesCount; ++ v)
			{
				for (w = GemBfs(v, connectedRegion); w != m_nFlag && m_arrGEMNodes[w].Mark < max; w = GemBfs(m_nFlag, connectedRegion))
				{
					last = w;
				}
				if (w == m_nFlag && m_arrGEMNodes[last].Mark < max)
				{
					max = m_arrGEMNodes[last].Mark;
					v1 = v;
				}
			}
			return v1;
		}

		/// <summary>
		/// Resets the per-phase state. Heat is startTemp times the spring length, truncated; with a
		/// spring length of 50 and startTemp 0.3, each node gets heat 15 and adds 225 to the
		/// temperature. Mass is 1 plus the degree divided by 3 using integer division, so degree 4
		/// gives mass 2.
		/// </summary>
		private void VertexDataInit(float startTemp, ArrayList connectedRegion)
		{
			m_nTemprature = 0;
			m_ptCenter.X = m_ptCenter.Y = 0;
			for (int i = 0; i < m_nNodesCount; ++ i)
			{
				m_arrGEMNodes[i].Heat = (int) (startTemp * m_fSpringLength);
				m_nTemprature += (int) Math.Pow(m_arrGEMNodes[i].Heat, 2);
				m_arrGEMNodes[i].Imp.X = m_arrGEMNodes[i].Imp.Y = 0;
				m_arrGEMNodes[i].Dir = 0;

				NNode n = (NNode)connectedRegion[i];
				m_arrGEMNodes[i].Mass = 1 + n.GetAdjacentNodes().Count / 3;
				m_ptCenter.X += m_arrGEMNodes[i].Location.X;
				m_ptCenter.Y += m_arrGEMNodes[i].Location.Y;
			}
		}

		/// <summary>
		/// Builds the impulse used in the insert phase. It adds a random shake, a pull toward the
		/// barycenter scaled by mass, and a repulsion d·len²/|d|² from every node already placed
		/// (Mark &gt; 0). It then subtracts an attraction d·|d|²/(mass·len²) toward placed
		/// neighbours, with the squared distance capped at s_nMaxAttract.
		/// </summary>
		private PointF ImpulseI(int v, ArrayList connectedRegion) 
		{
			int		u;
			int		w;
		    int		dist;
			PointF i = new PointF();
			PointF d = new PointF();
			PointF p = new PointF();
			
			p.X = m_arrGEMNodes[v].Location.X;
			p.Y = m_arrGEMNodes[v].Location.Y ;

			dist = (int)(s_fShakeI * m_fSpringLength);
			
			// With s_fShakeI 0.2 and a spring length of 50, dist is 10, so each shake component
			// lies in -10..10.
			i.X = (Math.Abs(m_Random.Next()) % (2 * dist + 1) - dist);
			i.Y = (Math.Abs(m_Random.Next()) % (2 * dist + 1) - dist);
			i.X = i.X + (int)((m_ptCenter.X/m_nNodesCount - p.X) * m_arrGEMNodes[v].Mass * s_fGravityI);
			i.Y = i.Y + (int)((m_ptCenter.Y/m_nNodesCount - p.Y) * m_arrGEMNodes[v].Mass * s_fGravityI);

			for (u = 0; u < m_nNodesCount; ++u)
			{
				if (m_arrGEMNodes[u].Mark > 0)
				{
					d.X = p.X - m_arrGEMNodes[u].Location.X;
					d.Y = p.Y - m_arrGEMNodes[u].Location.Y;
					dist = (int)(d.X * d.X + d.Y * d.Y);
					// A node at the same spot, including v itself, adds no repulsion; skipping it
					// avoids dividing by zero.
					if (dist != 0)
					{
						i.X = i.X + (int)(d.X *m_fElensqr/dist);
						i.Y = i.Y + (int)(d.Y *m_fElensqr/dist);
					}
				}
			}

			NNode n = (NNode)connectedRegion[v];
			
			ArrayList adjacent = n.GetAdjacentNodes();

			for (w = 0; w < adjacent.Count; ++w)
			{
				NNode wn = (NNode)adjacent[w];
				u = connectedRegion.IndexOf(wn);
				if ( m_arrGEMNodes[u].Mark > 0)
				{
					d.X = p.X - m_arrGEMNodes[u].Location.X;
					d.Y = p.Y - m_arrGEMNodes[u].Location.Y;
					dist = (int)((d.X * d.X + d.Y * d.Y) / m_arrGEMNodes[v].Mass);
					dist = Math.Min(dist,s_nMaxAttract);
					i.X = i.X - (int)((d.X *dist)/m_fElensqr);
					i.Y = i.Y - (int)((d.Y *dist)/m_fElensqr);
				}
			}
			return i;
		}

		/// <summary>
		/// Returns the point on segment u-w nearest to v. The projection parameter t is clamped to
		/// 0..c; when t would pass c, both are set to 1, which gives the w end. Example: u(0,0),
		/// w(10,0), v(4,3) gives t=40 and c=100, so the result is (4,0).
		/// </summary>
		private PointF EVDistance(int u, int w, int v) 
		{
			int t;
			int c;
			PointF s = new PointF();
			PointF us = new PointF();
			PointF up = new PointF();

			s.X = m_arrGEMNodes[u].Location.X;
			s.Y = m_arrGEMNodes[u].Location.Y;
			us.X = m_arrGEMNodes[w].Location.X;
			us.Y = m_arrGEMNodes[w].Location.Y;
			up.X = m_arrGEMNodes[v].Location.X;
			up.Y = m_arrGEMNodes[v].Location.Y;
			
			us.X -= s.X;
			us.Y -= s.Y;
			t = (int)(us.X *(up.X-s.X) + us.Y*(up.Y-s.Y));
			c = (int)(us.X *us.X + us.Y * us.Y);
			if (t < 0)
			{
				t = 0;
			}
			if (t > c)
			{
				t = c = 1;
			}
			
			// When t needs more than 17 bits, t and c are divided by the same factor, which keeps
			// their ratio close.
			if ((t >> 17) != 0)
			{
				c /= t >> 16;
				t /= t >> 16;
			}
			
			s.X += ((us.X * t) / c);
			s.Y += ((us.Y * t) / c);
			return s;
		}

		/// <summary>
		/// Builds the impulse used in the optimize phase. Each pair with w &lt; u1 is visited once.
		/// If the edge does not touch v, it pushes v away from the edge midpoint, or from the
		/// nearest point on the edge when the midpoint lies within squared distance 8·len². If the
		/// edge touches v, it pulls v toward the other endpoint with the capped attraction.
		/// </summary>
		private PointF ImpulseO(int v, ArrayList connectedRegion) 
		{
			int	u;
			int	w;
			int u1;
			int	d;
			PointF i = new PointF();
			PointF s = new PointF();
			PointF p = new PointF();

			p.X = m_arrGEMNodes[v].Location.X;
			p.Y = m_arrGEMNodes[v].Location.Y;

			d = (int)(s_fShakeO * m_fSpringLength);
			i.X = (Math.Abs(m_Random.Next()) % (2*d+1)-d);
			i.Y = (Math.Abs(m_Random.Next()) % (2*d+1)-d);
			i.X += (int)((m_ptCenter.X/m_nNodesCount-p.X)*m_arrGEMNodes[v].Mass*s_fGravityO);
			i.Y += (int)((m_ptCenter.Y/m_nNodesCount-p.Y)*m_arrGEMNodes[v].Mass*s_fGravityO);

			for (w = 0; w < m_nNodesCount; ++w)
			{
				NNode wn = (NNode)connectedRegion[w];
				ArrayList adjacent = wn.GetAdjacentNodes();

				for (u = 0; u < adjacent.Count; ++u)
				{
					NNode un = (NNode)adjacent[u];
					u1 = connectedRegion.IndexOf(un);

					if (w < u1)
					{
						if ((w != v) && (u1 != v))
						{
							s.X = (m_arrGEMNodes[w].Location.X + m_arrGEMNodes[u1].Location.X) / 2 - p.X;
							s.Y = (m_arrGEMNodes[w].Location.Y + m_arrGEMNodes[u1].Location.Y) / 2 - p.Y;
							d = (int)(s.X * s.X + s.Y * s.Y);
							if (d < 8 * m_fElensqr)
							{
								s = EVDistance(w,u1,v);
								s.X -= p.X;
								s.Y -= p.Y;
								d = (int)(s.X * s.X + s.Y * s.Y);
							}
							if (d != 0)
							{
								i.X = (int)(i.X - s.X * m_fElensqr/d);
								i.Y = (int)(i.Y - s.Y * m_fElensqr/d);
							}
						}
						else
						{
							int other = w;
							if (w == v)
							{
								other = u1;
							}
							s.X = p.X - m_arrGEMNodes[other].Location.X;
							s.Y = p.Y - m_arrGEMNodes[other].Location.Y;
							d = (int)((s.X*s.X+ s.Y*s.Y) / m_arrGEMNodes[v].Mass);
							d = Math.Min(d,s_nMaxAttract);
							i.X = (int)(i.X - s.X * d/m_fElensqr);
							i.Y = (int)(i.Y - s.Y * d/m_fElensqr);
						}
					}
				}
			}
			return i;
		}

		// Used in Arrange phase
		private PointF ImpulseA(int v, ArrayList connectedRegion) 
		{
			int		u;
			int		w;
			int		d;
			int		m;
			float	f;
	    
			m_ptP.X = m_arrGEMNodes[v].Location.X;
			m_ptP.Y = m_arrGEMNodes[v].Location.Y;
			d = (int)(s_fShakeA * m_fSpringLength);
			// The expression reduces to d + 1, so each shake component here lies in 0..d; with
			// s_fShakeA 0.3 and a spring length of 50, that is 0..15.
			m = 2 * d + 1 - d;
			m_ptI.X = Math.Abs(m_Random.Next()) % m;
			m_ptI.Y = Math.Abs(m_Random.Next()) % m;
			f = m_arrGEMNodes[v].Mass * s_fGravityA;
			m_ptI.X = m_ptI.X + (int)((m_ptCenter.X/m_nNodesCount-m_ptP.X)*f);
			m_ptI.Y = m_ptI.Y + (int)((m_ptCenter.Y/m_nNodesCount-m_ptP.Y)*f);
			// Repulsion here comes from every node, placed or not; v itself adds nothing because
			// its distance is zero.
			for (u = 0; u < m_nNodesCount; ++u)
			{
				m_ptD.X = m_ptP.X - m_arrGEMNodes[u].Location.X;
				m_ptD.Y = m_ptP.Y - m_arrGEMNodes[u].Location.Y;
				d = (int)(m_ptD.X*m_ptD.X+m_ptD.Y*m_ptD.Y);
				if (d  != 0)
				{
					f = (float)m_fElensqr / d;
					m_ptD.X = (int)(m_ptD.X * f);
					m_ptD.Y = (int)(m_ptD.Y * f);
					m_ptI.X += m_ptD.X;
					m_ptI.Y += m_ptD.Y;
				}
			}

			NNode n = (NNode)connectedRegion[v];
			ArrayList adjacent = n.GetAdjacentNodes();

			// Attraction comes from every neighbour, without the Mark test used in ImpulseI.
			for (w = 0; w < adjacent.Count; ++w)
			{
				NNode wn = (NNode)adjacent[w];
				u = connectedRegion.IndexOf(wn);
				m_ptD.X = m_ptP.X - m_arrGEMNodes[u].Location.X;
				m_ptD.Y = m_ptP.Y - m_arrGEMNodes[u].Location.Y;
				d = (int)((m_ptD.X*m_ptD.X+m_ptD.Y*m_ptD.Y) /
					m_arrGEMNodes [v].Mass);
				d = Math.Min(d,s_nMaxAttract);
				f = d/m_fElensqr;
				m_ptD.X = (int)(m_ptD.X * f);
				m_ptD.Y = (int)(m_ptD.Y * f);
				m_ptI.X -= m_ptD.X;
				m_ptI.Y -= m_ptD.Y;
			}
			return m_ptI;
	  
		}

		/// <summary>
		/// Moves node v by its impulse, rescaled to the node's heat. If the previous impulse is
		/// nonzero, it then changes the heat: it grows when the new move points the same way as the
		/// last one and shrinks when it reverses, both scaled by m_fOscillation. The turning from
		/// one move to the next adds up in Dir, and a larger |Dir| lowers the heat further. The new
		/// impulse is stored for the next call.
		/// </summary>
		private void Displace(int v, PointF i) 
		{
			int		s;
			int		c;

			if (i.X != 0 || i.Y != 0) 
			{
				// Integer division by 16384 shrinks very large impulses before they are squared
				// for the length.
				s = (int)(Math.Max(Math.Abs(i.X), Math.Abs(i.Y)) / 16384);
				if (s > 1)
				{
					i.X = i.X/s;
					i.Y = i.Y/s;
				}
				s = m_arrGEMNodes[v].Heat;
				c = (int)Math.Sqrt(i.X*i.X + i.Y*i.Y);
				
				i.X = i.X * s / c;
				i.Y = i.Y * s / c;
				
				m_arrGEMNodes[v].Location.X += i.X;
				m_arrGEMNodes[v].Location.Y += i.Y;
				
				m_ptCenter.X = m_ptCenter.X + i.X;
				m_ptCenter.Y = m_ptCenter.Y + i.Y;
				
				// c is heat times the previous impulse length. Since i now has length s, the
				// ratios below work out to the cosine and sine of the angle between the two moves.
				c = (int)(s * (Math.Sqrt(m_arrGEMNodes[v].Imp.X*m_arrGEMNodes[v].Imp.X + 
					m_arrGEMNodes[v].Imp.Y*m_arrGEMNodes[v].Imp.Y)));
				
				if (c != 0)
				{
					m_nTemprature -= s * s;
					s += (int)(s * m_fOscillation *(i.X*m_arrGEMNodes[v].Imp.X + 
						i.Y*m_arrGEMNodes[v].Imp.Y)/c);

					s = Math.Min(s,m_nMaxTemp);
					m_arrGEMNodes[v].Dir = m_arrGEMNodes[v].Dir 
						+ (int)(m_fRotation * (i.X *m_arrGEMNodes[v].Imp.Y - i.Y * m_arrGEMNodes[v].Imp.X) / c);
				
					s -= (s * Math.Abs(m_arrGEMNodes[v].Dir)) / m_nNodesCount;
				
					// The oscillation step is capped at m_nMaxTemp, and after the rotation penalty
					// the heat is held to at least 2.
					s = Math.Max(s,2);
					m_nTemprature += (int) Math.Pow(s, 2);
					m_arrGEMNodes[v].Heat = s;

				}
				m_arrGEMNodes[v].Imp.X = i.X;
				m_arrGEMNodes[v].Imp.Y = i.Y;
			}
		}

		/// <summary>
		/// Places nodes one at a time, starting from the graph center (Mark -1). Each pass takes
		/// the node with the most negative mark. A placed node gets mark 1, and each unplaced
		/// neighbour's mark drops by one, so nodes with more placed neighbours come first. Every
		/// node after the first starts at the mean of its placed neighbours and is displaced up to
		/// s_fMaxIterI times while its heat stays above s_fFinalTempI times the spring length.
		/// </summary>
		private void Insert(ArrayList connectedRegion) 
		{
			VertexDataInit(s_fStartTempI, connectedRegion);
			m_fOscillation = s_fOscillationI;
			m_fRotation = s_fRotationI;
			m_nMaxTemp = (int)(s_fMaxTempI * m_fSpringLength);
		
			int ct = GraphCenter(connectedRegion);

			int v;
			for (v = 0; v < m_arrGEMNodes.Length; ++ v)
			{
				m_arrGEMNodes[v].Mark = 0;
			}
			
			m_arrGEMNodes[ct].Mark = -1;
			int i;
			for (i = 0; i < m_nNodesCount; ++ i)
			{
				int s = 0;
				for (v = 0; v < m_nNodesCount; ++v)
				{
					if (m_arrGEMNodes[v].Mark < s)
					{
						s = m_arrGEMNodes[v].Mark;
						ct = v;
					}
				}
		    
				m_arrGEMNodes[ct].Mark = 1;

				NNode n = (NNode)connectedRegion[ct];
				
				ArrayList adjacent = n.GetAdjacentNodes();

				int w;

				for (w = 0; w < adjacent.Count; ++ w)
				{
					NNode wn = (NNode)adjacent[w];
					v = connectedRegion.IndexOf(wn);

					if (m_arrGEMNodes[v].Mark <= 0)
					{
						-- m_arrGEMNodes[v].Mark;
					}
				}
				m_arrGEMNodes[ct].Location.X = m_arrGEMNodes[ct].Location.Y = 0;
				if (i > 0)
				{
					s = 0;

					for (w = 0; w < adjacent.Count; ++w)
					{
						NNode wn = (NNode)adjacent[w];
						v = connectedRegion.IndexOf(wn);
						if (m_arrGEMNodes[v].Mark > 0)
						{
							m_arrGEMNodes[ct].Location.X += m_arrGEMNodes[v].Location.X;
							m_arrGEMNodes[ct].Location.Y += m_arrGEMNodes[v].Location.Y;
							++ s;
						}
					}

					// With one placed neighbour the sum is already that neighbour's location; with
					// none, the node stays at the origin.
					if (s > 1)
					{
						m_arrGEMNodes[ct].Location.X /= s;
						m_arrGEMNodes[ct].Location.Y /= s;
					}
					s = 0;
					while ((s ++ < s_fMaxIterI) &&
						(m_arrGEMNodes[ct].Heat > s_fFinalTempI * m_fSpringLength))
					{
						Displace(ct, ImpulseI(ct, connectedRegion));
					}
				}
			}
		}

		private void ARound(ArrayList connectedRegion) 
		{
			// One round makes m_nNodesCount displacements of randomly chosen nodes.
			for (int i = 0; i < m_nNodesCount; ++i)
			{
				int s = GemSelect();
				Displace(s, ImpulseA(s, connectedRegion));
				++ m_nIterationCount;
			}
		}

		/// <summary>
		/// Draws a random node without repeating within a sweep. i steps from n-1 down to 1, and
		/// the entry at a random s below i is swapped into slot i and returned. For n=4, counts 0,
		/// 1 and 2 give i = 3, 2 and 1, and count 3 gives 3 again. SymmetricalLayout needs n &gt;
		/// 1, so n-1 is never zero.
		/// </summary>
		private int GemSelect() 
		{
			int		s;
			int		i;

			if (m_nIterationCount == 0)
			{
				for(i = 0; i < m_nNodesCount; ++i)
				{
					m_arrMap[i] = i;
				}
			}
			// i ranges from m_nNodesCount-1 to 1 
			i = m_nNodesCount - 1 - m_nIterationCount % (m_nNodesCount - 1);
			
			s = Math.Abs(m_Random.Next()) % i;
			int selected = m_arrMap[s];
			m_arrMap[s] = m_arrMap[i];
			m_arrMap[i] = selected;
			return selected;
		}


		private void ORound(ArrayList connectedRegion) 
		{
			for (int i = 0; i < m_nNodesCount; ++ i) 
			{
				int s = GemSelect ();
				Displace(s,ImpulseO(s,connectedRegion));
				++ m_nIterationCount;
			}
		}

		private void Arrange(ArrayList connectedRegion) 
		{
			VertexDataInit(s_fStartTempA,connectedRegion);
			m_fOscillation = s_fOscillationA;
			m_fRotation = s_fRotationA;
			m_nMaxTemp = (int)(s_fMaxTempA * m_fSpringLength);
			
			// The stop temperature is 0.02² · len² · n; with a spring length of 50 and 10 nodes,
			// that is 10. The cap is 3n² displacements, checked only between whole rounds.
			int		maxtemp = (int)(s_fFinalTempA * s_fFinalTempA * m_fElensqr * m_nNodesCount);
			int		maxiter = (int) (s_fMaxIterA * m_nNodesCount * m_nNodesCount);
			m_nIterationCount = 0;
			
			while ((m_nTemprature > maxtemp) && (m_nIterationCount < maxiter))
			{
				ARound(connectedRegion);
			}
		}

		private void Optimize(ArrayList connectedRegion) 
		{
			VertexDataInit(s_fStartTempO, connectedRegion);
			m_fOscillation = s_fOscillationO;
			m_fRotation = s_fRotationO;
			m_nMaxTemp = (int)(s_fMaxTempO * m_fSpringLength);
			
			// The final temperature of 0 makes maxtemp 0. m_nIterationCount is not reset here, so
			// the 3n² cap counts displacements already made in Arrange.
			int		maxtemp = (int)(s_fFinalTempO * s_fFinalTempO * m_fElensqr * m_nNodesCount);
			int		maxiter = (int) (s_fMaxIterO * m_nNodesCount * m_nNodesCount);
			while ((m_nTemprature > maxtemp) && (m_nIterationCount < maxiter)) 
			{
				ORound(connectedRegion);
			}
		}
		internal override void SymmetricalLayout(ArrayList connectedRegion ,ArrayList positions)
		{
			m_nNodesCount = connectedRegion.Count;

			// A region with zero or one node is left unchanged.
			if (m_nNodesCount > 1)
			{
				if (m_arrMap.Length < m_nNodesCount)
				{
					m_arrMap = new int[m_nNodesCount];
				}

				m_arrGEMNodes = new NGEMNode[m_nNodesCount];
				
				// positions must hold one PointF per node, in the same order as connectedRegion;
				// the results are written back in that order.
				for (int i = 0; i < m_nNodesCount; ++ i)
				{
					m_arrGEMNodes[i].Imp = new PointF();
					m_arrGEMNodes[i].Location = (PointF)positions[i];
				}
				Insert(connectedRegion);
				Arrange(connectedRegion);
				Optimize(connectedRegion);
				
				for (int i = 0; i < m_nNodesCount; ++i)
				{
					positions[i] = m_arrGEMNodes[i].Location;
				}
			}
		}
	}
}
