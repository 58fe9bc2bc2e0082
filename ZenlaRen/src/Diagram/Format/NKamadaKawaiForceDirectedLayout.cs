using System;
using System.Drawing;
using System.Collections;

namespace ZenlaRen.Diagram.Format
{
    /// <summary>
    /// Spring layout for one connected region after Kamada and Kawai: every pair of nodes is
    /// joined by a spring whose rest length is the spring length times their graph distance, and
    /// the node with the largest energy gradient is moved by Newton-Raphson steps until every
    /// gradient is small.
    /// </summary>
    public class NKamadaKawaiForceDirectedLayout:NForceDirectedBase
    {
        private PointF[] m_arrLocations;
        private float[,] m_Lengths;
        private float[,] m_Strengths;

        private static readonly float s_fStopGradient = 0.1f;
        private static readonly int s_nMaxNodeSteps = 50;

        public NKamadaKawaiForceDirectedLayout():base()
        {
        }

        /// <summary>
        /// Graph distances by breadth-first search over the links inside the region; a pair that
        /// is not joined gets one more than the longest distance found.
        /// </summary>
        private int[,] ComputeGraphDistances(ArrayList connectedRegion)
        {
            int[,] dist = new int[m_nNodesCount, m_nNodesCount];
            int maxDist = 0;
            Queue queue = new Queue();
            for (int i = 0; i < m_nNodesCount; i++)
            {
                for (int j = 0; j < m_nNodesCount; j++)
                {
                    dist[i, j] = -1;
                }
                dist[i, i] = 0;
                queue.Enqueue(i);
                while (queue.Count > 0)
                {
                    int u = (int)queue.Dequeue();
                    foreach (NNode adjacent in ((NNode)connectedRegion[u]).GetAdjacentNodes())
                    {
                        int v = connectedRegion.IndexOf(adjacent);
                        if (v != -1 && dist[i, v] == -1)
                        {
                            dist[i, v] = dist[i, u] + 1;
                            maxDist = Math.Max(maxDist, dist[i, v]);
                            queue.Enqueue(v);
                        }
                    }
                }
            }
            for (int i = 0; i < m_nNodesCount; i++)
            {
                for (int j = 0; j < m_nNodesCount; j++)
                {
                    if (dist[i, j] == -1)
                    {
                        dist[i, j] = maxDist + 1;
                    }
                }
            }
            return dist;
        }

        /// <summary>
        /// First and second partial derivatives of the energy with respect to node m's position.
        /// </summary>
        private void ComputeDerivatives(int m, out float ex, out float ey, out float exx, out float eyy, out float exy)
        {
            ex = ey = exx = eyy = exy = 0;
            for (int i = 0; i < m_nNodesCount; i++)
            {
                if (i == m)
                {
                    continue;
                }
                float dx = m_arrLocations[m].X - m_arrLocations[i].X;
                float dy = m_arrLocations[m].Y - m_arrLocations[i].Y;
                // Two nodes at the same point have no direction; a small offset separates them.
                if (dx == 0 && dy == 0)
                {
                    dx = 1;
                    dy = 1;
                }
                float d = VectorLen(dx, dy);
                float d3 = d * d * d;
                float k = m_Strengths[m, i];
                float l = m_Lengths[m, i];
                ex += k * (dx - l * dx / d);
                ey += k * (dy - l * dy / d);
                exx += k * (1 - l * dy * dy / d3);
                eyy += k * (1 - l * dx * dx / d3);
                exy += k * (l * dx * dy / d3);
            }
        }

        private float GetGradient(int m)
        {
            float ex, ey, exx, eyy, exy;
            ComputeDerivatives(m, out ex, out ey, out exx, out eyy, out exy);
            return VectorLen(ex, ey);
        }

        /// <summary>
        /// Overwrites positions with the laid-out locations. With zero or one node, positions is
        /// left as it was.
        /// </summary>
        internal override void SymmetricalLayout(ArrayList connectedRegion, ArrayList positions)
        {
            m_nNodesCount = connectedRegion.Count;
            if (m_nNodesCount <= 1)
            {
                return;
            }
            m_arrLocations = (PointF[])positions.ToArray(typeof(System.Drawing.PointF));

            // Rest length grows with the graph distance, stiffness falls with its square.
            int[,] dist = ComputeGraphDistances(connectedRegion);
            m_Lengths = new float[m_nNodesCount, m_nNodesCount];
            m_Strengths = new float[m_nNodesCount, m_nNodesCount];
            for (int i = 0; i < m_nNodesCount; i++)
            {
                for (int j = 0; j < m_nNodesCount; j++)
                {
                    if (i != j)
                    {
                        m_Lengths[i, j] = m_fSpringLength * dist[i, j];
                        m_Strengths[i, j] = 1.0f / (dist[i, j] * dist[i, j]);
                    }
                }
            }

            for (int index = 0; index < m_nMaxIteration; index++)
            {
                // The node farthest from balance moves next.
                int m = -1;
                float maxGradient = s_fStopGradient;
                for (int i = 0; i < m_nNodesCount; i++)
                {
                    float gradient = GetGradient(i);
                    if (gradient > maxGradient)
                    {
                        maxGradient = gradient;
                        m = i;
                    }
                }
                if (m == -1)
                {
                    break;
                }

                for (int step = 0; step < s_nMaxNodeSteps; step++)
                {
                    float ex, ey, exx, eyy, exy;
                    ComputeDerivatives(m, out ex, out ey, out exx, out eyy, out exy);
                    if (VectorLen(ex, ey) <= s_fStopGradient)
                    {
                        break;
                    }
                    // Newton-Raphson step: solve the 2x2 system of second derivatives.
                    float det = exx * eyy - exy * exy;
                    if (det == 0)
                    {
                        break;
                    }
                    m_arrLocations[m].X += (exy * ey - eyy * ex) / det;
                    m_arrLocations[m].Y += (exy * ex - exx * ey) / det;
                }
            }
            positions.Clear();
            positions.AddRange(m_arrLocations);
        }
    }
}
