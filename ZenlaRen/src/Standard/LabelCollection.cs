/*
 * Keeps the chart's labels as a collection of NLabel objects on NRebindableArrayList. Header and
 * footer helpers create a label, set its text, initialise it for its role, append it and return
 * it. The two render methods pass the device to every label in index order. NLabelCollectionEditor
 * lets the property grid edit the collection in a modal dialog.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Utility;

namespace ZenlaRen.Standard 
{
	[Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
  [Editor(typeof(NLabelCollectionEditor), typeof(UITypeEditor))]
	public class NLabelCollection : NRebindableArrayList
	{
		////////////////////////////////////////////////////////////////////////
		// Public methods
		////////////////////////////////////////////////////////////////////////
    /// 
		/// <summary>Label collection contructor.</summary>
    /// 
    public NLabelCollection() : base(typeof(NLabel)) {}

    /// 
    /// <summary>AddHeader method to add a header to the label collection.</summary>
    /// 
    public NLabel AddHeader(string Text)
    {
      // The label is appended and then returned, so callers can adjust it after it is already part
      // of the collection.
      NLabel label = new NLabel();

      label.Text = Text;
      label.InitAsHeader();

      base.Add(label);
      return label;
    }

    /// 
    /// <summary>AddFooter method to add a footer to the label collection.</summary>
    /// 
    public NLabel AddFooter(string Text)
    {
      NLabel label = new NLabel();

      label.Text = Text;
      label.InitAsFooter();

      base.Add(label);
      return label;
    }

    /// 
    /// <summary>Indexer method, returns a specific label.</summary>
    /// 
    public NLabel this[int index]
    {
      get
      {
        // The stored item is cast back to NLabel on every read.
        return (NLabel)base[index];
      }

      set
      {
        base[index] = value;
      }
    }

    /// 
    /// <summary>Render2D method to render the label collection in 2d.</summary>
    /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render2D(NGraphicsDeviceBase device)
    {
      // Each label draws itself in turn, in index order.
      foreach (NLabel Label in this)
      {
        Label.Render2D(device);
      }
    }

    /// 
    /// <summary>Render method to render the label collection.</summary>
    /// 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Render(NGraphicsDeviceBase device)
    {
      foreach (NLabel Label in this)
      {
        Label.Render(device);
      }
    }
	}

  /// <summary>
  /// Property-grid editor that opens NLabelCollectionForm modally.
  /// </summary>
  internal class NLabelCollectionEditor : UITypeEditor
  {
    public NLabelCollectionEditor () 
    {
    }

    public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object inObj)
    {
      NLabelCollectionForm hForm = new NLabelCollectionForm(true);
			
      // The form receives the current collection. Cancel hands back the same object unchanged, and
      // any other result returns the form's m_CollectionOut, which may be a different instance.
      hForm.m_CollectionIn = (NLabelCollection)inObj;
      if(hForm.ShowDialog() == DialogResult.Cancel)
			{
				return inObj;
			}

      return hForm.m_CollectionOut;
    }
  }
}
