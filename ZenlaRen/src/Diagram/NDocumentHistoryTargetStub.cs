/*
 * Applies a recorded change to a nested style object of a history target by copying the new
 * object's state into the existing instance. The target is then told which nested object path
 * changed. All four update methods follow these same two steps and return true.
 */
namespace ZenlaRen.Diagram
{
    using ZenlaRen.Graphics2D;
    using ZenlaRen.History;
    using ZenlaRen.Standard;


    /// <summary>
    /// Hides this type from editor completion lists; it can still be used from code.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    public class NDocumentHistoryTargetStub : NHistoryTargetStub
    {
        public NDocumentHistoryTargetStub(NHistory history, 
                                          INHistoryGUIDPool guidPool, 
                                          INHistoryTarget target) : base(history, 
                                                                         guidPool, 
                                                                         target)
        { 
        }

        public virtual bool UpdateFillEffect(NFillEffect oldFE, 
                                     NFillEffect newFE, 
                                     string fieldName)
        {
            // The new state is copied into the existing instance rather than replacing it, so that
            // object keeps its identity and its stub holder's nested path is read on the next
            // line.
            oldFE.InitFromFillEffect(newFE);
            // The notification comes after the copy, so the target sees the updated state.
            m_Target.OnNestedStateChange(oldFE.m_HistoryStubHolder.m_NestedObjectPath);

            return true;
        }

        public virtual bool UpdateLineProps(NLineProperties oldLP, 
                                    NLineProperties newLP, 
                                    string fieldName)
        {
            oldLP.InitFromLineProperties(newLP);
            m_Target.OnNestedStateChange(oldLP.m_HistoryStubHolder.m_NestedObjectPath);

            return true;
        }

        public virtual bool UpdateShadow(NShadow oldShadow, 
                                 NShadow newShadow, 
                                 string fieldName)
        {
            oldShadow.InitFromShadow(newShadow);
            m_Target.OnNestedStateChange(oldShadow.m_HistoryStubHolder.m_NestedObjectPath);

            return true;
        }

        public virtual bool UpdateTextProps(NText oldText, 
                                    NText newText, 
                                    string fieldName)
        {
            oldText.InitFromText(newText);
            m_Target.OnNestedStateChange(oldText.m_HistoryStubHolder.m_NestedObjectPath);

            return true;
        }
    }
}
