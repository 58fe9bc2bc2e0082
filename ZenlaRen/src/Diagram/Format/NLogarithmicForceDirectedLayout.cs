using System;
using System.Collections;
using System.Drawing;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Force directed layout that uses logarithmic spring forces.
	/// </summary>
	public class NLogarithmicForceDirectedLayout : NForceDirectedBase
	{
		private float m_fStiffness;
		private float m_fElectricalRepulsion;
		private float m_fIncrement;

		PointF[] m_arrLocations;

		static readonly float s_fCoef = (float)0.3;
		static readonly float s_fSmallOffset = (float)0.1;
		static readonly float s_fMaxStep = 100;

		/// <summary>
		/// Constructor.
		/// </summary>
		public NLogarithmicForceDirectedLayout()
		{			
			m_fIncrement = (float) 0.5; // Empirical observation
			m_fStiffness = 40;               // Empirical observation
			m_fSpringLength = 100;
			// Repulsion scales with spring length and stiffness. With the defaults it is 0.3 * 100
			// * 40 = 1200.
			m_fElectricalRepulsion = s_fCoef * m_fSpringLength * m_fStiffness;
		}

		internal override float LocalSpringLength
		{
			get
			{
				return m_fSpringLength;
			}
			
			set
			{
				// Only 70% of the assigned value is stored, so setting 100 stores 70 and the
				// getter returns 70. Repulsion is recomputed from the stored length.
				m_fSpringLength = (float)0.7 * value;
				m_fElectricalRepulsion = s_fCoef * m_fSpringLength * m_fStiffness;
			}
		}

		/// <summary>
		/// Increment of displacement at each iteration for a node.
		/// Valid range : ]0 ; 1]. A small increment will produce more
		/// precise results but will be slower. On the other hand, a
		/// big increment will produce less precise results but will be
		/// faster.
		/// </summary>
		public float Increment
		{
			get
			{
				return m_fIncrement;
			}
			set
			{
				// Zero is rejected because no node would ever move. Values above 1 are rejected as
				// well, so the range is (0,1].
				if ((value <=0)||(value >1))
				{
					throw new ArgumentOutOfRangeException("Value must be in the range (0,1]");
				}
				m_fIncrement = value;
			}
		}

		/// <summary>
		/// Minimize node distances for a given node.
		/// </summary>
		/// <param name="index">Matrice index of the node</param>
		/// <param name="node">Node that will be displaced</param>
		/// <param name="connectedRegion">Matrice that contains all the nodes
		/// belonging to the connected region to which the node belongs.</param>
		/// <param name="bApplyRepulsion">Apply Repulsion to nodes</param>
		/// <returns>Amount of displacement</returns>
		private float Relax(int index, NNode node, 
							ArrayList connectedRegion,
							bool bApplyRepulsion)
		{
			float tForceX = 0;
			float tForceY = 0;
			float tDistance;
			float tSumDistance;
			float tForce;
			float tElectricalRepulsionX = 0;
			float tElectricalRepulsionY = 0;
			float tHookeanAttractionX = 0;
			float tHookeanAttractionY = 0;
			float tMaxDisplacement = 0;

			PointF pPoint1 = m_arrLocations[index];
			PointF pPoint2;

			NNode pNode2;
			int nIndex2;

			// Apply hooke's law to adjacent nodes
			ArrayList adjNodes = node.GetAdjacentNodes();
			for (int i = 0; i < adjNodes.Count; i++)
			{
				pNode2 = (NNode) adjNodes[i];
				// Locations are looked up by a node's position in connectedRegion, so
				// m_arrLocations must be in the same order as the region.
				nIndex2 = connectedRegion.IndexOf(pNode2);
				
				if (pNode2 != node)
				{
					pPoint2 = m_arrLocations[nIndex2];
					tDistance = NGeometryObject.DistanceBetweenPoints(pPoint1, pPoint2);
									
					// A zero distance would divide by zero and give Log(0), so coincident nodes
					// are treated as 0.1 apart.
					if (tDistance == 0)
					{
						tDistance = s_fSmallOffset;
					}
							
					tSumDistance = (float) Math.Pow(tDistance,2);
				
					// The logarithmic spring force is zero when the distance equals the spring
					// length. It pulls the node toward its neighbour when the distance is longer
					// and pushes it away when shorter. For example, d = 200 and L = 100 give 40 *
					// ln 2 ≈ 27.7, times the unit direction component.
					tForce = m_fStiffness * (float) Math.Log(tDistance/m_fSpringLength) * 
						((pPoint1.X - pPoint2.X)/tDistance);

					tHookeanAttractionX += tForce;
					
					tForce = m_fStiffness * (float) Math.Log(tDistance/m_fSpringLength) * 
						((pPoint1.Y - pPoint2.Y)/tDistance);

					tHookeanAttractionY += tForce;
				}
			}

			NNode pNode2I;
			int i2;
			float tMinDistance;

			if (bApplyRepulsion)
			{
				// Every other node in the region repels this one, so each pass costs O(n²). Index
				// i2 is valid for both lists because locations follow region order.
				for (i2 = 0; i2 < m_nNodesCount; i2++)
				{
					pNode2I = (NNode) connectedRegion[i2];
			
					if (pNode2I != node)
					{
						pPoint2 = m_arrLocations[i2];
						tDistance = NGeometryObject.DistanceBetweenPoints(pPoint1, pPoint2);
						if (tDistance == 0)
						{	
							tDistance = s_fSmallOffset;
						}
					
						tSumDistance = (float) Math.Pow(tDistance,2);
						// Repulsion falls off with distance. Its X part is Rep * dx / d², so dx =
						// d = 100 gives 1200 * 100 / 10000 = 12.
						tForce = m_fElectricalRepulsion * (pPoint1.X - pPoint2.X) /
							tSumDistance;

						// Components weaker than 1.5 are dropped, so far-off nodes do not keep
						// nudging each other.
						tMinDistance = (float) 1.5;
						if (Math.Abs(tForce) < tMinDistance)
						{
							tForce = 0;
						}
					
						tElectricalRepulsionX += tForce;
				
						tForce = m_fElectricalRepulsion * (pPoint1.Y - pPoint2.Y) /
							tSumDistance;
						if (Math.Abs(tForce) < tMinDistance)
						{
							tForce = 0;
						}
					
						tElectricalRepulsionY += tForce;
					}
				}
			}
			// Set movement
			tForceX += tHookeanAttractionX - tElectricalRepulsionX;
			tForceY += tHookeanAttractionY - tElectricalRepulsionY;
		
			// A net force of exactly zero is replaced by 0.1, so the node still shifts by -0.1 *
			// Increment on that axis.
			if (tForceX == 0)
			{
				tForceX = s_fSmallOffset;
			}
			if (tForceY == 0)
			{
				tForceY = s_fSmallOffset;
			}
		
			// The node moves against the net force, scaled by Increment. Each axis is clamped to
			// ±100 per step so one large force cannot throw a node far away.
			float tDiffPositionX = -(tForceX*m_fIncrement);
			float tDiffPositionY = -(tForceY*m_fIncrement);
			tDiffPositionX = Math.Max(-s_fMaxStep, Math.Min(s_fMaxStep, tDiffPositionX));
			tDiffPositionY = Math.Max(-s_fMaxStep, Math.Min(s_fMaxStep, tDiffPositionY));

			// The position is updated in place, so later nodes in the same pass already see this
			// node's new location.
			m_arrLocations[index].X += tDiffPositionX;
			m_arrLocations[index].Y += tDiffPositionY;

			tMaxDisplacement = Math.Max(tMaxDisplacement, tDiffPositionX);
			tMaxDisplacement = Math.Max(tMaxDisplacement, tDiffPositionY);
				
			return tMaxDisplacement;
		}

		/// <summary>
		/// Symmetrical layout implementation.
		/// </summary>
		/// <param name="connectedRegion">Node matrice that contain nodes to layout</param>
		/// <param name="positions">Final positions</param>
		internal override void SymmetricalLayout(ArrayList connectedRegion,
								ArrayList positions)
		{
			// Empty and single-node regions are returned unchanged, and positions is left
			// untouched.
			m_nNodesCount = connectedRegion.Count;

			if (m_nNodesCount <= 1)
			{
				return;
			}
			// positions must hold one PointF per node, in connectedRegion order.
			m_arrLocations = (PointF[]) positions.ToArray(typeof(PointF));

			float tMaxDisplacement;
			NNode pNode;
			tMaxDisplacement = 10;

			// The first phase uses springs only. It stops after m_nMaxIteration passes, or after a
			// pass where no step exceeded 0.5.
			for (int i = 0; (i < m_nMaxIteration)&&(tMaxDisplacement > 0.5); i++)
			{
				tMaxDisplacement = 0;

				// Apply forces on all nodes
				for (int j = 0; j < m_nNodesCount; j++)
				{				
					pNode = (NNode) connectedRegion[j];
					tMaxDisplacement = Math.Max(tMaxDisplacement, 
						Relax(j, pNode, connectedRegion, false));
				}
			}

			// The second phase adds repulsion, starting from the spring-only result. The
			// displacement is reset above 0.5 so the loop runs at least once.
			tMaxDisplacement = 10;

			for (int i = 0; (i < m_nMaxIteration)&&(tMaxDisplacement > 0.5); i++)
			{
				tMaxDisplacement = 0;

				// Apply forces on all nodes
				for (int j = 0; j < m_nNodesCount; j++)
				{					
					pNode = (NNode) connectedRegion[j];
					tMaxDisplacement = Math.Max(tMaxDisplacement, 
						Relax(j, pNode, connectedRegion, true));
				}
			}

			// Results are written back into the caller's list, in region order.
			positions.Clear();
			positions.AddRange(m_arrLocations);
		}
	}
}
