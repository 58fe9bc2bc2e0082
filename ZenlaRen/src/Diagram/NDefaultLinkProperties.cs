using System;
using System.ComponentModel;
using System.Drawing.Design;
using ZenlaRen.Geometry;
using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Base class for all default link properties. It is not to be used directly but should be
	/// overriden by the actual (default) link property class.
	/// See NDefaultLineProperties for a default object property class implementation.
	/// </summary>
	[Serializable]
	public abstract class NDefaultLinkProperties : NDefaultVisualObjectProperties
	{
		internal NDefaultConnectorProperties m_FromConnector;
		internal NDefaultConnectorProperties m_ToConnector;
		internal bool m_bRigid;

		internal bool m_bApplyFromConnector;
		internal bool m_bApplyToConnector;
		internal bool m_bApplyRigid;

		/// <summary>
		/// Used internally for serialization and deserialization purposes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultLinkProperties() : base()
		{
			// The connectors get no document here. Only the document constructor passes one on to
			// them.
			m_FromConnector = new NDefaultConnectorProperties();
			m_ToConnector = new NDefaultConnectorProperties();
		}

		/// <summary>
		/// Constructor used to instantiate a new link default property.
		/// </summary>
		/// <param name="doc">The document where the link properties will be applied in. Passing
		/// a value here is the only way to ensure proper work of the NDefaultVisualObjectProperties.Apply() methods.</param>
		public NDefaultLinkProperties( NDocument doc ) : base(doc)
		{
			m_FromConnector = new NDefaultConnectorProperties(doc);
			m_ToConnector = new NDefaultConnectorProperties(doc);
		}

		/// <summary>
		/// Gives you access to the properties applied on the link FROM connector
		/// </summary>
		[Description("Gives you access to the properties applied on the link FROM connector")]
		[Category("Properties")]
		public NDefaultConnectorProperties FromConnector 
		{ 
			get { return m_FromConnector; } 
			set 
			{ 
				m_FromConnector = value; 
				// The new connector's backpointers are rewired to this object's parent.
				m_FromConnector.UpdateBackpointers(m_Parent);
			}
		}

		/// <summary>
		/// Gives you access to the properties applied on the link TO connector
		/// </summary>
		[Description("Gives you access to the properties applied on the link TO connector")]
		[Category("Properties")]
		public NDefaultConnectorProperties ToConnector
		{ 
			get { return m_ToConnector; } 
			set 
			{ 
				m_ToConnector = value; 
				m_ToConnector.UpdateBackpointers(m_Parent);
			} 
		}

		/// <summary>
		/// Specifies whether child nodes should be translated when this node is translated trough visual interface
		/// </summary>
		[Description("Specifies whether child nodes should be translated when this node is translated trough visual interface")]
		[Category("Properties")]
		[DefaultValue(false)]
		public bool Rigid { get { return m_bRigid; } set { m_bRigid = value; } }

		/// <summary>
		/// Specifies whether the FromConnector property should be applied
		/// </summary>
		[Description("Specifies whether the FromConnector property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyFromConnector { get { return m_bApplyFromConnector; } set { m_bApplyFromConnector = value; } }
		/// <summary>
		/// Specifies whether the ToConnector property should be applied
		/// </summary>
		[Description("Specifies whether the ToConnector property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyToConnector { get { return m_bApplyToConnector; } set { m_bApplyToConnector = value; } }
		/// <summary>
		/// Specifies whether the Rigid property should be applied
		/// </summary>
		[Description("Specifies whether the Rigid property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyRigid { get { return m_bApplyRigid; } set { m_bApplyRigid = value; } }

		/// <summary>
		/// Provides a mean to clone an object.
		/// </summary>
		/// <returns>A cloned NDefaultLinkProperties object.</returns>
		public object Clone()
		{
			NReflectorReplicator rep = new NReflectorReplicator();
			return (NDefaultLinkProperties)rep.Replicate(this);
		}

		/// <summary>
		/// Resets all the fields to default values.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			m_bRigid = false;
			this.m_FromConnector.Reset();
			// After the connector reset, the ends are styled as in the link being drawn: a circle
			// at the FROM end and an arrow at the TO end.
			this.m_FromConnector.Style = ConnectorStyle.Circle;
			this.m_ToConnector.Reset();
			this.m_ToConnector.Style = ConnectorStyle.Arrow;
		}

		/// <summary>
		/// Applies NDefaultLinkProperties to a visual object.
		/// </summary>
		/// <param name="visualObject">The visual object to which this NDefaultLinkProperties object gets applied to.</param>
		public override void Apply( NVisualObject visualObject )
		{
			// Objects that are not links are ignored, and no history batch is opened for them.
			if (!(visualObject is NLink))
				return;

			// The batch is opened before base.Apply, so base changes and link-specific changes
			// form one history batch.
			m_Document.m_History.StartSingleTargetBatch(visualObject, NDocumentHistory.s_sLinkProperties);
			base.Apply (visualObject); // Always do this before your class specific stuff..

			NLink link = (visualObject as NLink);
			// Class specifi code follows.

			if (this.m_bApplyFromConnector)
				this.m_FromConnector.Apply( link.GetFromConnector() );
			if (this.m_bApplyToConnector)
				this.m_ToConnector.Apply( link.GetToConnector() );

			if (this.m_bApplyRigid)
				link.Rigid = this.m_bRigid;

			m_Document.m_History.EndBatch();
			// This forces a link to relayout itself when any of its properties change.
			link.StartCascadeUpdate();
		}

		/// <summary>Sets all ApplyXXX flags to true</summary>
		public override void ApplyAll()
		{			
			base.ApplyAll();
			// A new ApplyXXX flag must be set here and in ApplyNone, after the base call.
			m_bApplyFromConnector = true;
			m_bApplyToConnector = true;
			m_bApplyRigid = true;
		}

		/// <summary>Sets all ApplyXXX flags to false</summary>
		public override void ApplyNone()
		{
			base.ApplyNone();
			m_bApplyFromConnector = false;
			m_bApplyToConnector = false;
			m_bApplyRigid = false;
		}

		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// Both connectors hold their own properties and are converted along with the base
			// fields.
			m_FromConnector.OnMeasurementUnitChanged(conv);
			m_ToConnector.OnMeasurementUnitChanged(conv);
			base.OnMeasurementUnitChanged (conv);
		}
	}
}
