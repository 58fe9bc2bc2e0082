using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZenlaRen.History
{
    /// <summary>Struct describe of history operations execution context</summary>
    internal struct NHistoryOperationContext : ICloneable
    {
        /// <summary>Indicates, whether it is necessary to update target</summary>
        public bool m_bUpdateTarget;

        /// <summary>Pool of objects accessible via GUID</summary>
        public INHistoryGUIDPool m_objectPool;

        /// <summary>Creates instance of  NHistoryOperationContext struct</summary>
        /// <param name="bUpdateTarget">
        /// Indicates, whether it is necessary to update target</param>
        /// <param name="objectPool">Pool of objects accessible via GUID</param>
        public NHistoryOperationContext(bool bUpdateTarget, INHistoryGUIDPool objectPool)
        {
            m_bUpdateTarget = bUpdateTarget;
            m_objectPool = objectPool;
        }

        /// <summary>Clone of NHistoryOperationContext struct</summary>
        /// <returns>New clone of NHistoryOperationContext struct</returns>
        public object Clone()
        {
            NHistoryOperationContext clonedContext = new NHistoryOperationContext();

            // Member-wise copy: the clone shares the same object pool instance, since m_objectPool
            // is a reference, while the flag is copied by value.
            clonedContext.m_bUpdateTarget = m_bUpdateTarget;
            clonedContext.m_objectPool = m_objectPool;

            // Returned as object, so the struct is boxed; callers must unbox to
            // NHistoryOperationContext to use it.
            return clonedContext;
        }

        /// <summary>Set incorrect target node to indicate  it</summary>
        /// <param name="node">The target node in the history tree</param>
        public void UpdateNode(TreeNode node)
        {
            // When the flag is false the node is left untouched, including a red colour set
            // earlier; nothing here resets ForeColor.
            if (m_bUpdateTarget == true)
            {
                // A null node throws NullReferenceException only when the flag is set.
                node.ForeColor = Color.Red;
            }
        }
    }
}
