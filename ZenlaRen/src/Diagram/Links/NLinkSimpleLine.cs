/*
 * Declares a link implementation that adds nothing to NLinkBase.
 */
namespace ZenlaRen.Diagram.Links
{
    using ZenlaRen.Diagram;

    internal class NLinkSimpleLine : NLinkBase
    {
        #region Construction
        public NLinkSimpleLine()
        {
        }
        #endregion
    }
}
