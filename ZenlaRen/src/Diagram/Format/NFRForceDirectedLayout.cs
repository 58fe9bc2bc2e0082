/*
 * Runs a spring-embedder layout on one connected group of nodes. Every pair of nodes pushes apart
 * and every adjacent pair pulls together, and this repeats until the strongest force falls to the
 * stop threshold or the iteration limit is reached. SymmetricalLayout drives each round: it zeroes
 * m_Forces, calls ComputeForces, takes the largest force, lets Cool turn it into a step cap, then
 * ComputeNewNodePositions moves each node by its force clipped to that cap. Forces and locations
 * are arrays indexed like connectedRegion, and the cooling history and phase stay on the instance
 * between calls.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Format
{
    public class NFRForceDirectedLayout:NForceDirectedBase
    {
        /// <summary>
        /// Last four maximum forces, newest in 1 and oldest in 4, shifted along by Cool; zero means
        /// that slot has not been filled yet.
        /// </summary>
        private float m_fCoolMaxForce1;
        private float m_fCoolMaxForce2;
        private float m_fCoolMaxForce3;
        private float m_fCoolMaxForce4;
        /// <summary>
        /// 1 while the layout still moves a lot, 2 once Cool sees the maximum force oscillating;
        /// only the constructor ever sets it to 1, so phase 2 persists for later calls on the same
        /// instance.
        /// </summary>
        private int m_nCoolPhase;

        /// <summary>
        /// Net force on each node for the current round, same index as connectedRegion;
        /// ComputeForces adds into it, so it must be zeroed before each pass.
        /// </summary>
        private PointF[] m_Forces;
        /// <summary>
        /// Step cap returned by Cool: no node moves farther than this in one round.
        /// </summary>
        private float m_fTemprature;
        private PointF[] m_arrLocations;
        
        /// <summary>
        /// SymmetricalLayout stops once the largest force is at or below this value.
        /// </summary>
        private static readonly float s_fStopForce = 3;
        /// <summary>
        /// Relative tolerance, 1 percent, that Cool uses to detect the maximum force repeating with
        /// period two.
        /// </summary>
        private static readonly float s_fVibration= 0.01f;

        public NFRForceDirectedLayout():base()
        {
            m_fCoolMaxForce1 = 0;
            m_fCoolMaxForce2 = 0;
            m_fCoolMaxForce3 = 0;
            m_fCoolMaxForce4 = 0;
            m_nCoolPhase = 1;
        }

        /// <summary>
        /// Adds forces into m_Forces: every pair pushes apart with magnitude k²/d and every
        /// adjacent pair pulls together with magnitude d²/k, k being the spring length. Example
        /// with k = 50 and nodes 100 apart: push 2500/100 = 25, pull 10000/50 = 200, so linked
        /// nodes draw closer until both balance at d = k.
        /// </summary>
        private void ComputeForces(ArrayList connectedRegion)
        {
            // compute paircise repulsion forces
            float fk2 = this.m_fSpringLength * this.m_fSpringLength;
            float dist2, dist, d0;

            int i,j,k;
            NNode node1, node2;

            PointF vRepulse = new PointF();
            PointF vAttract = new PointF();
            PointF vForceStep = new PointF();

            for (i = 0; i < m_nNodesCount; i++)
            {
                for (j = 0; j < m_nNodesCount; j++)
                {
                    if (i < j)
                    {
                        vRepulse.X = m_arrLocations[j].X- m_arrLocations[i].X;
                        vRepulse.Y = m_arrLocations[j].Y - m_arrLocations[i].Y;
                        // Coincident nodes get an arbitrary (1,1) offset so dist2 is never zero
                        // and the pair still separates.
                        if (vRepulse.X == 0 && vRepulse.Y == 0)
                        {
                            vRepulse.X = 1;
                            vRepulse.Y = 1;
                        }
                        dist2 = vRepulse.X * vRepulse.X + vRepulse.Y * vRepulse.Y;
                        // it is a square of the distance!
                        d0 = fk2 / dist2;
                        // Scaling the raw offset by k²/d² gives a vector of length k²/d pointing
                        // from i to j; i takes its negative and j the positive, so the pair moves
                        // apart.
                        vForceStep.X = d0 * vRepulse.X;
                        vForceStep.Y = d0 * vRepulse.Y;
                        m_Forces[i].X -= vForceStep.X;
                        m_Forces[i].Y -= vForceStep.Y;
                        m_Forces[j].X += vForceStep.X;
                        m_Forces[j].Y += vForceStep.Y;
                    }
                }
            }

            // attract the connected vertices
            for (i = 0; i < m_nNodesCount; i++)
            {
                node1 = (NNode)connectedRegion[i];
                ArrayList list = node1.GetAdjacentNodes();
                for (k = 0; k < list.Count; k++)
                {
                    node2 = (NNode)list[k];
                    // Index of the neighbour inside this region; a node outside the region gives
                    // -1, which the i < j2 test skips, and the same test counts each pair once
                    // from its lower index. Each entry in the adjacency list adds its pull again.
                    int j2 = connectedRegion.IndexOf(node2);

                    if (i < j2)
                    {
                        vAttract.X = m_arrLocations[j2].X - m_arrLocations[i].X;
                        vAttract.Y = m_arrLocations[j2].Y - m_arrLocations[i].Y;
                        if (vAttract.X == 0 && vAttract.Y == 0)
                        {
                            vAttract.X = 1;
                            vAttract.Y = 1;
                        }
                        dist2 = vAttract.X * vAttract.X + vAttract.Y * vAttract.Y;
                        // Scaling the raw offset by d/k gives a pull of length d²/k toward the
                        // neighbour.
                        dist = (float)Math.Sqrt(dist2)/ m_fSpringLength;

                        vForceStep.X = dist * vAttract.X;
                        vForceStep.Y = dist * vAttract.Y;
                        m_Forces[i].X += vForceStep.X;
                        m_Forces[i].Y += vForceStep.Y;
                        m_Forces[j2].X -= vForceStep.X;
                        m_Forces[j2].Y -= vForceStep.Y;
                    }
                }
            }
        }
        /// <summary>
        /// Largest force length this round; 0 when every force is zero.
        /// </summary>
        private float ComputeMaxForce()
        {
            float fMaxForce = 0;
            float fForce;
            for (int i = 0; i < m_nNodesCount; i++)
            {
                fForce = VectorLen(m_Forces[i]);
                if (fForce > fMaxForce)
                {
                    fMaxForce = fForce;
                }
            }
            return fMaxForce;
        }
        /// <summary>
        /// Records maxForce in the history and returns the step cap: √maxForce in phase 1, one
        /// fifteenth of that in phase 2. For maxForce 400 the cap is 20, then about 1.33 after the
        /// switch.
        /// </summary>
        private float Cool(float maxForce)
        {
            m_fCoolMaxForce4 = m_fCoolMaxForce3;
            m_fCoolMaxForce3 = m_fCoolMaxForce2;
            m_fCoolMaxForce2 = m_fCoolMaxForce1;
            m_fCoolMaxForce1 = maxForce;

            if (m_fCoolMaxForce4 != 0)
            {
                // Once four values exist, phase 2 starts when the newest and the one before it
                // each match the value two rounds earlier within 1 percent of the newest, that is,
                // when the maximum force alternates between two levels.
                if (Math.Abs((m_fCoolMaxForce1 - m_fCoolMaxForce3) / m_fCoolMaxForce1) < s_fVibration &&
                    Math.Abs((m_fCoolMaxForce2 - m_fCoolMaxForce4) / m_fCoolMaxForce1) < s_fVibration)
                {
                    m_nCoolPhase = 2;
                }
            }
            if (m_nCoolPhase == 1)     // Used during the high energy phase when the graph is still changing radically between iterations
            {
                return (float)Math.Sqrt(maxForce);
            }
            // Cooling: Used during the low energy phase to stabilize the graph and remove oscillations
            return (float)Math.Sqrt(maxForce)/15;
        }
        /// <summary>
        /// Moves each node by its force, but a force longer than the temperature is shrunk to that
        /// length: a force (30,40) of length 50 with temperature 20 moves the node by (12,16).
        /// </summary>
        private void ComputeNewNodePositions(ArrayList connectedRegion)
        {
            float fForce;
            for (int i = 0; i < m_nNodesCount; i++)
            {
                fForce = VectorLen(m_Forces[i]);
                float x, y;
                if (fForce < m_fTemprature)
                {
                    x = m_Forces[i].X;
                    y = m_Forces[i].Y;
                }
                else
                {
                    x = (m_Forces[i].X/fForce)*m_fTemprature;
                    y = (m_Forces[i].Y/fForce)*m_fTemprature;
                }
                m_arrLocations[i].X += x;
                m_arrLocations[i].Y += y;
            }
        }
        /// <summary>
        /// Lays out one region in place: positions comes in holding start points parallel to
        /// connectedRegion and is refilled with the final points. With zero or one node it returns
        /// at once and positions stays as given.
        /// </summary>
        internal override void SymmetricalLayout(ArrayList connectedRegion, ArrayList positions)
        {
            m_nNodesCount = connectedRegion.Count;
            if (m_nNodesCount <= 1)
            {
                return;
            }
            m_Forces = new PointF[m_nNodesCount];
            // Every element must be a PointF, or ToArray throws.
            m_arrLocations = (PointF[])positions.ToArray(typeof(System.Drawing.PointF));

            // This first pass only supplies maxForce for the loop test, so a region already at or
            // below the stop force is left unmoved.
            this.ComputeForces(connectedRegion);
            float maxForce = this.ComputeMaxForce();

            int i;
            for (int index = 0; index < m_nMaxIteration && maxForce > s_fStopForce; index++)
            {
                for (i = 0; i < m_nNodesCount; i++)
                {
                    m_Forces[i] = new PointF(0, 0);
                }
                ComputeForces(connectedRegion);
                // The loop test sees this value, taken before the move that follows, so the last
                // round still moves the nodes once.
                maxForce = ComputeMaxForce();
                m_fTemprature = Cool(maxForce);
                ComputeNewNodePositions(connectedRegion);
            }
            positions.Clear();
            positions.AddRange(m_arrLocations);
        }
    }
}
