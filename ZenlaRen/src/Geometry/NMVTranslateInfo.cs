/*
 * Carries one translation step in two coordinate spaces: model offsets with a model matrix, and
 * matching view offsets with a view matrix. A new instance has zero offsets and identity matrices,
 * so applying it moves nothing.
 */
#region Using directives

using System.Drawing.Drawing2D;
using System.ComponentModel;

#endregion

namespace ZenlaRen.Geometry {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NMVTranslateInfo {
        public float m_dx;
        public float m_dy;
        public Matrix m_matrix;

        public float m_dxView;
        public float m_dyView;
        public Matrix m_matrixView;

        #region construction

        public NMVTranslateInfo() {
            m_dx = 0;
            m_dy = 0;
            m_matrix = new Matrix();
            m_dxView = 0;
            m_dyView = 0;
            m_matrixView = new Matrix();
        }
        #endregion
    }
}
