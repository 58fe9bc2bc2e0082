/*
 * A serializable rebindable list whose base constructor receives NInteractivityOperation as the
 * element type.
 */
using System;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Interactivity
{
  [Serializable]
  internal class NInteractivityOperationCollection: NRebindableArrayList
  {
    public NInteractivityOperationCollection()
      :base(typeof(NInteractivityOperation))
    {
    }
  }
}
