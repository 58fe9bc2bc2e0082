using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Drawing.Printing;

using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;
using ZenlaRen.History;
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram
{
	#region NInteractiveAppearance definition

	[Serializable]
	[Editor(typeof(ZenlaRen.Diagram.NInteractiveAppearanceEditor), typeof(UITypeEditor))]
	public class NInteractiveAppearance : ICloneable, INRebindable
	{
		#region Construction

		internal NInteractiveAppearance(string sFieldInParent)
		{
			string[] sFieldInSubObj = {sFieldInParent, null};

			m_HistoryStubHolder = new NNestedObjectHistoryStubHolder();
			m_HistoryStubHolder.m_NestedObjectPath = new string[] {sFieldInParent};

			m_SelectedFillEffect = new NFillEffect();
			sFieldInSubObj[1] = "m_SelectedFillEffect";
			m_SelectedFillEffect.InitHistoryStub(sFieldInSubObj);

			m_SelectedBorder = new NLineProperties();
			sFieldInSubObj[1] = "m_SelectedBorder";
			m_SelectedBorder.InitHistoryStub(sFieldInSubObj);

			m_HoverFillEffect = new NFillEffect();
			sFieldInSubObj[1] = "m_HoverFillEffect";
			m_HoverFillEffect.InitHistoryStub(sFieldInSubObj);

			m_HoverBorder = new NLineProperties();
			sFieldInSubObj[1] = "m_HoverBorder";
			m_HoverBorder.InitHistoryStub(sFieldInSubObj);

			Reset();
		}

		/// <summary>
		/// Creates a NInteractiveAppearance object, initializes it to default appearance, detached.
		/// </summary>
		public NInteractiveAppearance() 
		{
			m_SelectedFillEffect = new NFillEffect();
			m_SelectedBorder = new NLineProperties();
			m_HoverFillEffect = new NFillEffect();
			m_HoverBorder = new NLineProperties();
			Reset();
		}

		#endregion Construction

		#region Public interface

		#region ICloneable Members

		/// <summary>
		/// Creates a detached, reset (i.e. does not have any data history) deep copy of this NInteractiveAppearance object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			NInteractiveAppearance clone = (NInteractiveAppearance)replicator.Replicate(this);
			return clone;
		}

		#endregion ICloneable Members

		#region INRebindable Members

		/// <summary>
		/// Creates a new parent backpointer for INRebindable objects
		/// </summary>
		/// <param name="parent">  New binding for the parent object </param>
		/// <remarks> This function assumes the backpointer is currently NULL </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;

			if(m_HistoryStubHolder != null)
			{
				m_HistoryStubHolder.RecreateStub(m_Parent);
			}

			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, parent);
		}

		/// <summary>
		/// Clears parent backpointers for INRebindable objects and replaces them with null 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
		}

		/// <summary>
		/// Called to recreate the non-serializable objects (if any exist) after deserialization
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		/// <summary>
		/// Returns the parent object to which this object is bound to.
		/// </summary>
		/// <returns> The parent object. NULL if there is no parent </returns>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		/// <summary>
		/// Sets the parent object to which an object is bound to.
		/// </summary>
		/// <param name="parent"> The parent object </param>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion INRebindable Members

		/// <summary>
		/// Selected appearance change.
		/// </summary>
		[Category("Selected Appearance")]
		[Description("Controls the appearance change of the object when it is selected")]
		[DefaultValue(ObjectAppearanceChange.Border)]
		public virtual ObjectAppearanceChange SelectedAppearanceChange
		{
			get
			{ 
				return m_SelectedAppearanceChange;
			}
			set
			{       
				if (m_HistoryStubHolder != null && 
					m_HistoryStubHolder.IsStubValid)
				{ 
					m_HistoryStubHolder.m_Stub.RecordField ("m_SelectedAppearanceChange");
				}

				m_SelectedAppearanceChange = value;
			}
		}

		/// <summary>
		/// Selected fill effect.
		/// </summary>
		[Category("Selected Appearance")]
		[Description("Controls the fill effect of the object when it is selected")]
		public virtual NFillEffect SelectedFillEffect
		{
			get
			{ 
				return m_SelectedFillEffect;
			}
			set
			{       
				m_SelectedFillEffect.InitFromFillEffect(value);
			}
		}

		/// <summary>
		/// Selected line properties.
		/// </summary>
		[Category("Selected Appearance")]
		[Description("Controls the line properties of the object when it is selected")]
		public virtual NLineProperties SelectedBorder
		{
			get
			{ 
				return m_SelectedBorder;
			}
			set
			{       
				m_SelectedBorder.InitFromLineProperties(value);
			}	
		}

		/// <summary>
		/// Hover appearance change.
		/// </summary>
		[Category("Hover Appearance")]
		[Description("Controls the appearance change of the object when it is hovered")]
		[DefaultValue(ObjectAppearanceChange.FillEffect)]
		public virtual ObjectAppearanceChange HoverAppearanceChange
		{
			get	
			{
				return m_HoverAppearanceChange; 
			}
			set	
			{
				if (m_HistoryStubHolder != null && 
					m_HistoryStubHolder.IsStubValid)
				{ 
					m_HistoryStubHolder.m_Stub.RecordField ("m_HoverAppearanceChange");
				}
				
				m_HoverAppearanceChange = value; 
			}
		}

		/// <summary>
		/// Hover fill effect.
		/// </summary>
		[Category("Hover Appearance")]
		[Description("Controls the fill effect of the object when it is hovered")]
		public virtual NFillEffect HoverFillEffect
		{
			get
			{ 
				return m_HoverFillEffect;
			}
			set
			{       
				m_HoverFillEffect.InitFromFillEffect(value);
			}
		}
		
		/// <summary>
		/// Hover line properties.
		/// </summary>
		[Category("Hover Appearance")]
		[Description("Controls the line properties of the object when it is hovered")]
		public virtual NLineProperties HoverBorder
		{
			get
			{ 
				return m_HoverBorder;
			}
			set
			{       
				m_HoverBorder.InitFromLineProperties(value);
			}	
		}

		/// <summary>
		/// Resets the object to defaults.
		/// </summary>
		public virtual void Reset()
		{
			m_SelectedAppearanceChange = ObjectAppearanceChange.Border;
			m_SelectedFillEffect.SetSolidColor(SystemColors.ActiveCaption);
			m_SelectedBorder.Color = Color.Red;
			m_SelectedBorder.Width = 1;
			m_SelectedBorder.Pattern = LinePattern.Solid;		
            
			m_HoverAppearanceChange = ObjectAppearanceChange.FillEffect;
			m_HoverFillEffect.SetSolidColor(SystemColors.Info);
			m_HoverBorder.Color = SystemColors.HotTrack;
			m_HoverBorder.Width = 1;
			m_HoverBorder.Pattern = LinePattern.Solid;
		}

		#endregion

		#region Protected interface

		internal virtual void InitFromInteractiveAppearance(NInteractiveAppearance source)
		{ 
			if (m_HistoryStubHolder != null && 
				m_HistoryStubHolder.IsStubValid)
			{ 
				m_HistoryStubHolder.m_Stub.m_History.StartBatch(NDocumentHistory.s_sInteractiveAppearance); 
			}

			this.SelectedAppearanceChange = source.m_SelectedAppearanceChange;
			m_SelectedFillEffect.InitFromFillEffect(source.m_SelectedFillEffect);
			m_SelectedBorder.InitFromLineProperties(source.m_SelectedBorder);
			this.HoverAppearanceChange = source.m_HoverAppearanceChange;
			m_HoverFillEffect.InitFromFillEffect(source.m_HoverFillEffect);
			m_HoverBorder.InitFromLineProperties(source.m_HoverBorder);

			if (m_HistoryStubHolder != null && 
				m_HistoryStubHolder.IsStubValid)
			{ 
				m_HistoryStubHolder.m_Stub.m_History.EndBatch(); 
			}
		}

		#endregion Protected interface

		#region Members

		internal ObjectAppearanceChange m_SelectedAppearanceChange;
		internal NFillEffect m_SelectedFillEffect;
		internal NLineProperties m_SelectedBorder;
		internal ObjectAppearanceChange m_HoverAppearanceChange;
		internal NFillEffect m_HoverFillEffect;
		internal NLineProperties m_HoverBorder;

		internal NNestedObjectHistoryStubHolder m_HistoryStubHolder;
		[NonSerialized]
		internal INRebindableParent m_Parent;

		#endregion Members
	}
	#endregion NInteractiveAppearance definition

	#region NInteractiveAppearanceEditor definition

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NInteractiveAppearanceEditor : UITypeEditor
	{
		#region Public interface

		public NInteractiveAppearanceEditor() : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle( System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object inObj)
		{
			NObjectForm form = new NObjectForm(true);
			form.Text = "Interactive Appearance Editor";
			form.m_ObjectIn = inObj;

			if(form.ShowDialog() == DialogResult.Cancel)
			{
				return inObj;
			}

			return form.m_ObjectOut;
		}

		#endregion Public interface
	}

	#endregion NInteractiveAppearanceEditor definition
	#region NDocumentStateHeader definition

	[Serializable]
	internal class NDocumentStateHeader
	{
		#region Public interface

		public NDocumentStateHeader(WindowsFormsType type) 
		{ 
			m_WindowsFormsType = type;
			m_nMajorVersion = 1;
			m_nMinorVersion = 0;
			m_nSize = 0;
		}

		public NDocumentStateHeader() 
		{
			m_WindowsFormsType = WindowsFormsType.WinForms;
			m_nMajorVersion = 1;
			m_nMinorVersion = 0;
			m_nSize = 0;
		}

		/// <summary>
		/// Returns true if the two headers are compatible
		/// </summary>
		public bool CheckCompatability(NDocumentStateHeader header)
		{
			if (m_nMajorVersion != header.m_nMajorVersion)
			{
				return false;
			}

			if (m_nMinorVersion != header.m_nMinorVersion)
			{
				return false;
			}

			return true;
		}

		#endregion Public interface

		#region Members

		public WindowsFormsType m_WindowsFormsType;
		public int m_nMajorVersion;
		public int m_nMinorVersion;
		public int m_nSize;

		#endregion Members
	}

	#endregion NDocumentStateHeader definition
	#region NDocumentState definition

	public class NDocumentState : INRebindable
	{
		#region Construction

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDocumentState(WindowsFormsType type)
		{
			m_Document = null;
			m_FormsType = type;
		}

		#endregion Construction

		#region Public interface

		#region INRebindable interface

		/// <summary>
		/// Creates a new parent backpointer and binds the state to the parent document.
		/// </summary>
		/// <param name="parent"> The new parent </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{	
			m_Parent = parent;
			m_Document = (NDocument) m_Parent.ConvertTo(typeof(NDocument));
		}
		
		/// <summary>
		/// Clears the parent and document backpointers and replaces them with null
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{ 
			m_Parent = null;
			m_Document = null;
		}

		/// <summary>
		/// Called to recreate the non-serializable objects (if any exist) after deserialization
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{ 
		}

		/// <summary>
		/// Returns the parent object to which this object is bound to.
		/// </summary>
		/// <returns> The parent object. NULL if there is no parent </returns>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent() 
		{ 
			return m_Parent;
		}

		/// <summary>
		/// Sets the parent object to which an object is bound to.
		/// </summary>
		/// <param name="parent"> The parent object </param>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion INRebindable interface	

		/// <summary>
		/// Saves the current document to a file.
		/// </summary>
		public virtual bool SaveToFile(string filePath)
		{
			System.IO.MemoryStream buffer = new System.IO.MemoryStream();
			bool bIsSaved = SaveToStream(buffer);
			if (!bIsSaved)
			{
				return false;
			}

			System.IO.Stream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Create,
				System.IO.FileAccess.Write, System.IO.FileShare.None); 

			buffer.WriteTo(stream);

			stream.Close();

			return bIsSaved;
		}

		/// <summary>
		/// Loads the document from a file.
		/// </summary>
		public virtual bool LoadFromFile(string filePath)
		{
			System.IO.Stream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open,
				System.IO.FileAccess.Read, System.IO.FileShare.Read); 

			bool bIsLoaded = LoadFromStream(stream);

			stream.Close();

			return bIsLoaded;
		}


		/// <summary>
		/// Saves the document to the specified stream
		/// </summary>
		public virtual bool SaveToStream(System.IO.Stream stream)
		{
			//Use the BinaryFormatter to serialize
			IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		
			//Write the header and the document
			return SaveDocument(stream, formatter);
		}
		
		/// <summary>
		/// Loads the document from the specified stream.
		/// </summary>
		public virtual bool LoadFromStream(System.IO.Stream stream)
		{       
			NDocumentManager docManager = m_Document.m_Manager;
			NDocument doc = m_Document;

			//Fire before document clear callback
			docManager.FireBeforeActiveDocumentChange();

			doc.CreateNonSerializedObjects();

			IFormatter formatter  = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

			//Parse the header and the document
			bool bIsLoaded = LoadDocument(stream, formatter);

			//Create non serializable members
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(doc);

			//Initialize back pointers and everything else for the document
			doc.UpdateBackpointers(docManager);

			//Fire ActiveDocumentChange event
			docManager.FireAfterActiveDocumentChange();

			//Recalculate scroll and display area
			doc.UpdateDocumentContext();

			return bIsLoaded;
		}

		#endregion Public interface

		#region Protected interface

		/// <summary>
		///	Loads the document from the specified stream using the file format prescribed by the type of forms.
		/// </summary> 
		internal bool LoadDocument(System.IO.Stream stream, IFormatter formatter)
		{
			//Parse the document, wrap in a try block to catch any deserialization exceptions
			try
			{ 
				//Maps the types of the former utility assembly to the current one
				formatter.Binder = new MySeBinder();

				//Read the header
				NDocumentStateHeader header = (NDocumentStateHeader) formatter.Deserialize(stream); 

				//Check version
				if (!header.CheckCompatability(new NDocumentStateHeader(m_FormsType)))
				{ 
					return false; 
				}

				//Read the document in binary format depending on current forms type
				m_Document.m_MeasurementUnit = (MeasurementUnit) formatter.Deserialize(stream);
				m_Document.m_arrNodes = (NNodeCollection) formatter.Deserialize(stream);
				m_Document.m_arrConnectors = (NConnectorCollection) formatter.Deserialize(stream);
				m_Document.m_arrLinks = (NLinkCollection) formatter.Deserialize(stream);
				m_Document.m_bAllowOutsideNodes = (bool) formatter.Deserialize(stream);
				m_Document.m_bAllowOutsideLinks = (bool) formatter.Deserialize(stream);
				m_Document.m_BoundsMode = (DocumentBoundsMode) formatter.Deserialize(stream);
				m_Document.m_Bounds = (RectangleF) formatter.Deserialize(stream);
				m_Document.m_MinSize = (SizeF) formatter.Deserialize(stream);	
				m_Document.m_Background = (NBackground) formatter.Deserialize(stream);
				m_Document.m_Page = (NPage) formatter.Deserialize(stream);
				m_Document.m_View = (NView) formatter.Deserialize(stream);

				m_Document.m_Grid = (NGrid) formatter.Deserialize(stream);
				m_Document.m_Selection = (NSelection) formatter.Deserialize(stream);
				m_Document.m_Interactivity = (NInteractivity) formatter.Deserialize(stream);
				m_Document.m_DefaultTreeLayoutProperties = (NDefaultTreeLayoutProperties) formatter.Deserialize(stream);
				m_Document.m_DefaultForceDirectedLayoutProperties = (NDefaultForceDirectedLayoutProperties) formatter.Deserialize(stream);

				switch(m_FormsType)
				{
					case WindowsFormsType.WinForms:
						((NWinFormDocument)m_Document).m_Clipboard = (NClipboard) formatter.Deserialize(stream);
						break;
					case WindowsFormsType.WebForms:
						break;
				}
				
				if (stream.Position < stream.Length)
				{
					m_Document.m_sVersion = (string) formatter.Deserialize(stream);
				}

				if (NDocument.m_bCreateDemoLabel)
				{
					m_Document.CreateDemoLabel();
				}
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		internal bool SaveDocument(System.IO.Stream stream, IFormatter formatter)
		{
			//Write the document, wrap in a try block to catch any serialization exceptions
			try
			{ 
				//Write the header
				NDocumentStateHeader stHeader = new NDocumentStateHeader(m_FormsType);
				formatter.Serialize(stream, stHeader);

				//Write the document in binary format
				formatter.Serialize(stream, m_Document.m_MeasurementUnit);
				formatter.Serialize(stream, m_Document.m_arrNodes);
				formatter.Serialize(stream, m_Document.m_arrConnectors);
				formatter.Serialize(stream, m_Document.m_arrLinks);

				formatter.Serialize(stream, m_Document.m_bAllowOutsideNodes);
				formatter.Serialize(stream, m_Document.m_bAllowOutsideLinks);
				formatter.Serialize(stream, m_Document.m_BoundsMode);
				formatter.Serialize(stream, m_Document.m_Bounds);
				formatter.Serialize(stream, m_Document.m_MinSize);

				formatter.Serialize(stream, m_Document.m_Background);
				formatter.Serialize(stream, m_Document.m_Page);
				formatter.Serialize(stream, m_Document.m_View);
				
				formatter.Serialize(stream, m_Document.m_Grid);
				formatter.Serialize(stream, m_Document.m_Selection);
				formatter.Serialize(stream, m_Document.m_Interactivity);
				formatter.Serialize(stream, m_Document.m_DefaultTreeLayoutProperties);
				formatter.Serialize(stream, m_Document.m_DefaultForceDirectedLayoutProperties);

				switch(m_FormsType)
				{
					case WindowsFormsType.WinForms :
						formatter.Serialize(stream, ((NWinFormDocument)m_Document).m_Clipboard);
						break;
					case WindowsFormsType.WebForms :
						break;
				}

				if (m_Document.m_sVersion != null)
					formatter.Serialize(stream, m_Document.m_sVersion);
			}
			catch(Exception)
			{
				return false;
			}
	
			return true;
		}

		#endregion Protected interface

		#region MySeBinder definition

		private sealed class MySeBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				//Redirect the types of the former utility assembly to the current one
				if (assemblyName == "Evrivik.Dagram.Utility, Version=3.1.0.1, Culture=neutral, PublicKeyToken=null")
				{
					assemblyName = System.Reflection.Assembly.GetAssembly(typeof(NSystem)).FullName;
				}

				string sQualifiedName = String.Format("{0}, {1}", typeName, assemblyName);
				Type type = Type.GetType(sQualifiedName);

				// Only the types a document is made of are read; any other type stops the load
				// (a null here would let the formatter resolve the type itself).
				if (type == null || !IsDocumentType(type))
				{
					throw new SerializationException("Unexpected type in document: " + typeName);
				}
				return type;
			}

			private static bool IsDocumentType(Type type)
			{
				while (type.IsArray)
				{
					type = type.GetElementType();
				}
				return type.Assembly == typeof(NSystem).Assembly || type.IsPrimitive || type.IsEnum ||
					type == typeof(string) || type == typeof(Guid) || type == typeof(System.Collections.ArrayList) ||
					type == typeof(Font) || (type.IsValueType && type.Assembly == typeof(Color).Assembly);
			}
		}

		#endregion MySeBinder definition

		#region Fields

		[NonSerialized]
		internal NDocument m_Document;
		[NonSerialized]
		internal WindowsFormsType m_FormsType;
		[NonSerialized]
		internal INRebindableParent m_Parent;

		#endregion Fields
	}

	#endregion NDocumentState definition
	#region NDefaultVisualObjectProperties definition

	[Serializable]
	public abstract class NDefaultVisualObjectProperties : ICloneable, INRebindable
	{
		#region Construction

		/// <summary>
		/// NDefaultVisualObjectProperties constructor (for serialization).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultVisualObjectProperties()                  
		{  
			m_Document = null;
			m_InteractiveAppearance = new NInteractiveAppearance();
			ApplyAll();
		}

		/// <summary>
		/// Creates and initializes a NDefaultVisualObjectProperties instance.
		/// </summary>
		/// <param name="doc"> The document that defines when default settings are used </param>
		public NDefaultVisualObjectProperties(NDocument doc)
		{ 
			m_Document = doc; 
			m_InteractiveAppearance = new NInteractiveAppearance();
			m_MeasurementUnit = doc.m_MeasurementUnit;
		}

		#endregion Construction

		#region Public interface

		#region INRebindable Members

		#region ICloneable Members

		/// <summary>
		/// Creates a detached, reset (i.e. does not have any data history) deep copy of this NDefaultVisualObjectProperties object.
		/// </summary>
		public object Clone()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			return (NDefaultVisualObjectProperties)replicator.Replicate(this);
		}

		#endregion ICloneable Members

		/// <summary>
		/// Creates a new parent backpointer for INRebindable objects
		/// </summary>
		/// <param name="parent">  New binding for the parent object </param>
		/// <remarks> This function assumes the backpointer is currently NULL </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			m_Document = (NDocument) m_Parent.ConvertTo(typeof(NDocument));
			m_MeasurementUnit = m_Document.m_MeasurementUnit;
			
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, m_Parent);
		}

		/// <summary>
		/// Clears parent backpointers for INRebindable objects and replaces them with null 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void	ClearBackpointers()
		{ 
			m_Parent = null; 
			m_Document = null;
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
		}

		/// <summary>
		/// Called to recreate the non-serializable objects (if any exist) after deserialization
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		/// <summary>
		/// Returns the parent object to which this object is bound to.
		/// </summary>
		/// <returns> The parent object. NULL if there is no parent </returns>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent() 
		{ 
			return m_Parent;
		}

		/// <summary>
		/// Sets the parent object to which an object is bound to.
		/// </summary>
		/// <param name="parent"> The parent object </param>
		/// <remarks>
		/// Every object bound to a parent returns the parent through this function, whether
		/// the parent defines a named property for the child object or not
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion INRebindable Members

		/// <summary>
		/// Selectable flag.
		/// </summary>
		[Category("Properties")]
		[Description("Determines whether this object can be selected or not")]
		[DefaultValue (true)]
		public bool Selectable
		{
			get{ return m_bSelectable; }
			set{	m_bSelectable = value; }
		}

		/// <summary>
		/// Controls the appearance of the object when it is selected or hovered.
		/// </summary>
		[Category("Properties")]
		[Description("Controls the appearance of the object when it is selected or hovered")]
		public NInteractiveAppearance InteractiveAppearance
		{
			get{ return m_InteractiveAppearance; }
			set{	m_InteractiveAppearance = value; }
		}

		/// <summary>
		/// Specifies whether the Selectable property should be applied when Apply method is called.
		/// </summary>
		[Category("Apply flags")]
		[Description("Specifies whether the Selectable property should be applied")]
		[DefaultValue (true)]
		public bool ApplySelectable
		{
			get{ return m_bApplySelectable; }
			set{	m_bApplySelectable = value; }
		}

		/// <summary>
		/// Specifies whether the InteractiveAppearance property should be applied when Apply method is called.
		/// </summary>
		[Category("Apply flags")]
		[Description("Specifies whether the InteractiveAppearance property should be applied")]
		[DefaultValue (true)]
		public bool ApplyInteractiveAppearance
		{
			get{ return m_bApplyInteractiveAppearance; }
			set{	m_bApplyInteractiveAppearance = value; }
		}

		/// <summary>
		/// Applies the defaults to an object.
		/// </summary>
		/// <param name="visualObject"> The object to be set to defaults </param>
		public virtual void Apply(NVisualObject visualObject)
		{
			m_Document.m_History.StartSingleTargetBatch((INHistoryTarget)visualObject, NDocumentHistory.s_sVisualObjectProperties);

			if (m_bApplySelectable) 
			{
				visualObject.Selectable = m_bSelectable; 
			}

			if (m_bApplyInteractiveAppearance) 
			{
				visualObject.m_InteractiveAppearance.InitFromInteractiveAppearance(m_InteractiveAppearance); 
			}

			m_Document.m_History.EndBatch();
		}

		#region IObjectProperties interface
		
		/// <summary>
		/// Resets the object to defaults.
		/// </summary>
		public virtual void Reset()
		{ 
			m_bSelectable = true;
			m_InteractiveAppearance.Reset();
		}

		/// <summary>
		/// Specifies that all apply flags should be set to True (i.e. this is the default implementation)
		/// </summary>
		public virtual void ApplyAll()
		{
			m_bApplyInteractiveAppearance = true;
			m_bApplySelectable = true;
		}

		/// <summary>
		/// Specifies that all apply flags should be set to False
		/// </summary>
		public virtual void ApplyNone()
		{
			m_bApplyInteractiveAppearance = false;
			m_bApplySelectable = false;
		}
		#endregion

		#endregion Public interface

		#region Privates

		internal virtual void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			if (m_Document != null)
			{ 
				m_MeasurementUnit = m_Document.m_MeasurementUnit;	
			}
		}

		#endregion Privates

		#region Members

		internal bool m_bSelectable;
		internal bool m_bApplySelectable;

		internal NInteractiveAppearance m_InteractiveAppearance;
		internal bool m_bApplyInteractiveAppearance;

		[NonSerialized]
		internal NDocument m_Document;
		[NonSerialized]
		internal INRebindableParent m_Parent;
		[NonSerialized]
		internal MeasurementUnit m_MeasurementUnit;

		#endregion Members
	}

	#endregion NDefaultVisualObjectProperties definition
}
