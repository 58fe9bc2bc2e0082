using System;
using System.Runtime.Serialization;
using System.Drawing;
using ZenlaRen.Geometry;
using System.IO;
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// A helper class which offers a deep copy functionality of document entities. This includes nodes, links and their respective properties.
	/// </summary>
	/// <remarks>
	/// The class allows you to store a deep copy of a list of objects and than to pass the stored information
	/// to the drawing area. The drawing area is then responsible to deep-copy the information in the cloner class and resulting new visual
	/// objects must be visible now.
	/// <p>There are only a couple of methods and properties, which you should care about.</p>
	/// <p>First store the information with either the StoreSelectionEntity() or StoreEntity() methods. Than, whenever you need to, you can
	/// call NDocument.ImportEntities() and pass the cloner to duplicate the document entities.</p>
	/// </remarks>
	[Serializable]
	public class NDocumentEntityCloner : ISerializable
	{
		internal NDocumentEntityItemMap m_ItemMap;
		internal Guid m_SourceDocUID;

		/// <summary>
		/// Constructor used to instantiate a new NDocumentEntityCloner.
		/// </summary>
		public NDocumentEntityCloner()
		{
			m_ItemMap = new NDocumentEntityItemMap();
			m_SourceDocUID = Guid.Empty;
		}

		/// <summary>
		/// Used internally for deserialization purposes.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDocumentEntityCloner(SerializationInfo info, StreamingContext context)
		{
			// Load a XML serialized representation of the object 
			string strState = (string)info.GetValue("StringMap", typeof(string));
			// The default constructor does not run here. If loading fails, m_ItemMap becomes an
			// empty map and m_SourceDocUID keeps its default, Guid.Empty.
			LoadStateFromString( strState );
		}

		/// <summary>
		/// Used internally for serialization purposes.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void	GetObjectData(SerializationInfo info, StreamingContext context)
		{
			string strState = SaveStateToString();
			info.AddValue("StringMap", strState);
		}

		/// <summary>
		/// This method is used to deep-copy the contents of the cloner to a specified target document.
		/// </summary>
		/// <param name="doc">The target document</param>
		/// <param name="translateSize">An optional value specifying whether the copied objects should be translated after creation</param>
		/// <returns>true if successful, false otherwise</returns>
		/// <remarks>
		/// <p>This is the only method including the NDocument.ImportEntities() that allow you to import the contents of a cloner.</p>
		/// </remarks>
		public bool RestoreEntity(NDocument doc, SizeF translateSize)
		{
			// An empty cloner returns false without opening a history batch.
			if (m_ItemMap.IsEmpty())
				return false;
			bool bRes = true;

			doc.m_History.StartBatch(NDocumentHistory.s_sInsertEntity);

			try
			{
				// The z-order list is taken before any item is restored into the document.
				SortedList slZOrderSorted = m_ItemMap.GetZOrderList();
				// First, here have it store it's native data so we can restore it.
				foreach( NDocumentEntityItem item in m_ItemMap.m_Items )
				{
					if (item.m_Object is NNode)
					{
						item.RestoreObject(doc.m_arrNodes);
					}
					else if (item.m_Object is NLink)
					{
						item.RestoreObject(doc.m_arrLinks);
					}
				}

				// Once we are done, we need the sorted list order to get the lowest
				// zorder value of the selection
				int nMin = (int)slZOrderSorted.GetKey(0);
				// We now assign them new z orders, Subract the minz order used to
				// sort it. The result will be the original relative z order on the
				// subselection.
				int k;
				NZOrderVisualObject visObj;
				for (k = 0; k < slZOrderSorted.Count; k++)
				{
					visObj = (NZOrderVisualObject)slZOrderSorted.GetByIndex( k );
					// Relative order is kept: z-orders 5, 7 and 12 become 0, 2 and 7.
					visObj.ZOrder = ((int)slZOrderSorted.GetKey(k))-nMin;
				}

				// Translate the shapes to a copy over the selected entities
				TranslateEntity(doc, translateSize);
				
				// Notify the bridge controller.
				doc.m_arrLinks.m_BridgeController.UpdateTotal();

				// Select newly created entities
				doc.m_Selection.DeselectAll(VisualObjectMask.All);
				// Selecting reads the map's objects, so this must stay before the map is cleared.
				doc.m_Selection.SelectVisualObjects( m_ItemMap.GetEntityObjects() );

				// Refresh the display.
				doc.m_Manager.Refresh();
				// Empty the cache after a successful import.
				m_ItemMap.Clear();
			}
			catch( Exception )
			{
				// EndBatch below still runs after the rollback, so both paths close the batch.
				doc.m_History.RollbackBatch();
				bRes = false;
			}
			doc.m_History.EndBatch();

			return bRes;
		}

		/// <summary>
		/// Stores the diagram entities which are currently selected in the diagram.
		/// </summary>
		/// <remarks>
		/// This is the only way to fill the cloner with diagram objects. For more information see the class
		/// description.
		/// </remarks>
		/// <param name="doc">The source document from which the diagram entities should be added to the cloner.</param>
		/// <returns>true if successful, false otherwise.</returns>
		public bool StoreSelectionEntity(NDocument doc)
		{
			// Any earlier content is dropped, even when nothing is selected.
			m_ItemMap.Clear();
			// Store all selected nodes first and than store all selected links.
			ArrayList arrNodes = doc.m_Selection.GetSelected( VisualObjectMask.Node );
			if (arrNodes.Count>0)
			{
				foreach( NNode nd in arrNodes )
				{
					m_ItemMap.AddNode(nd);
				}
			}
			// Links are added after nodes. UpdateEntityGuids then runs once every entity is in the
			// map.
			ArrayList arrLinks = doc.m_Selection.GetSelected( VisualObjectMask.Link );
			if (arrLinks.Count>0)
			{
				foreach( NLink l in arrLinks )
				{
					m_ItemMap.AddLink(l);
				}

			}

			// After all entities are stored, we update the target pointer indices.
			m_ItemMap.UpdateEntityGuids();
			// The source UID is recorded even when the map ends up empty.
			m_SourceDocUID = doc.m_UID;

			if (m_ItemMap.IsEmpty())
				return false;

			return true;
		}
		
		/// <summary>
		/// Stores the all diagram entities in the document.
		/// </summary>
		/// <remarks>
		/// This is the only way to fill the cloner with diagram objects. For more information see the class
		/// description.
		/// </remarks>
		/// <param name="doc">The source document from which the diagram entities should be added to the cloner.</param>
		/// <returns>true if successful, false otherwise.</returns>
		public bool StoreEntity( NDocument doc )
		{
			m_ItemMap.Clear();

			// Store all nodes first and than store all links.
			foreach( NNode nd in doc.m_arrNodes )
			{
				m_ItemMap.AddNode(nd);
			}
			foreach( NLink l in doc.m_arrLinks )
			{
				m_ItemMap.AddLink(l);
			}

			// After all entities are stored, we update the target pointer indices.
			m_ItemMap.UpdateEntityGuids();
			m_SourceDocUID = doc.m_UID;
			
			if (m_ItemMap.IsEmpty())
				return false;

			return true;
		}

		/// <summary>
		/// Computes the total bounding rectangle that includes all diagram entites included in the cloner. Can be used to compute the amount of paste translation
		/// parameter passed in NDocument.ImportEntities()
		/// </summary>
		/// <returns>Bounding rectangle including the sum of all diagram entities stored in the cloner</returns>
		public RectangleF GetBounds()
		{
			RectangleF rcF = RectangleF.Empty;
			foreach( NDocumentEntityItem item in m_ItemMap.m_Items )
			{
				// With no items, RectangleF.Empty is returned.
				if (rcF.IsEmpty)
				{
					rcF = item.m_Object.Bounds;
				}
				else
				{
					rcF = RectangleF.Union( rcF, item.m_Object.Bounds );
				}
			}
			
			return rcF;
		}

		internal string SaveStateToString()
		{
			string strState = "";
			try
			{
				// Encode as binary.
				MemoryStream binaryStream = new MemoryStream();
				IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				// Map first, then UID. LoadStateFromString deserializes them in this same order.
				formatter.Serialize( binaryStream, m_ItemMap );
				formatter.Serialize( binaryStream, m_SourceDocUID );
				byte[] data = binaryStream.ToArray();
				// Write all the part and the size
				StringWriter sw = new System.IO.StringWriter();
				XmlTextWriter xw = new XmlTextWriter(sw);
				xw.WriteStartElement("State");
				// StateSize is written before BinaryState. The loader looks for StateSize first,
				// then moves to the next element.
				xw.WriteStartElement("StateSize");
				xw.WriteString(data.Length.ToString());
				xw.WriteEndElement();
				xw.WriteStartElement("BinaryState");
				// BinHex writes two hex characters per byte: 3 bytes become 6 characters, while
				// StateSize says 3.
				xw.WriteBinHex( data, 0, data.Length );
				xw.WriteEndElement();
				xw.WriteEndElement();
				strState = sw.GetStringBuilder().ToString();
			}
			catch( Exception )
			{
				// On failure an empty string is returned. Loading it ends in the catch and gives
				// an empty map.
				return "";
			}
			return strState;
		}

		internal void LoadStateFromString( string source )
		{
			try
			{
				// Load the state from string.
				StringReader srd = new System.IO.StringReader(source);
				XmlTextReader rd = new XmlTextReader(srd);
				// With no resolver, no external entities or DTDs are fetched while reading.
				rd.XmlResolver = null;
				// Find the data.
				while (rd.Read())
				{
					// If no StateSize element exists, the loop ends at the end of input and the
					// parse below throws into the catch.
					if ("StateSize"==rd.Name)
						break;
				}

				int iLen = int.Parse(rd.ReadString());
				byte[] nData = new byte[iLen];
				// ReadString leaves the reader on the StateSize end tag. This Read moves it onto
				// the BinaryState element.
				rd.Read();
				rd.ReadBinHex(nData, 0, iLen);
				MemoryStream binaryStream = new MemoryStream();
				binaryStream.Write( nData, 0, iLen);
				// Writing leaves the position at the end. Without the seek, Deserialize would read
				// nothing.
				binaryStream.Seek(0, SeekOrigin.Begin); // Position to start
				// Restore from binary.
				IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				m_ItemMap = (NDocumentEntityItemMap)formatter.Deserialize( binaryStream );
				m_SourceDocUID = (Guid)formatter.Deserialize( binaryStream );
			}
			catch( Exception )
			{
				m_ItemMap = new NDocumentEntityItemMap();
			}
		}

		internal void TranslateEntity( NDocument doc, SizeF translateSize )
		{
			// SizeF.IsEmpty is true only when both width and height are zero, so a zero offset
			// skips the translation.
			if (translateSize.IsEmpty)
				return;

			NMVTranslateInfo translateInfo = new NMVTranslateInfo();
			translateInfo.m_dx = translateSize.Width;
			translateInfo.m_dy = translateSize.Height;
			translateInfo.m_matrix.Translate( translateSize.Width, translateSize.Height);

			// Items receive both the model offset and the same offset mapped to view units, each
			// with a matching translation matrix.
			SizeF sizeView = doc.m_Mapper.Model2View(translateSize);
			translateInfo.m_dxView = sizeView.Width;
			translateInfo.m_dyView = sizeView.Height;
			translateInfo.m_matrixView.Translate( translateInfo.m_dxView, translateInfo.m_dyView);

			foreach( NDocumentEntityItem item in m_ItemMap.m_Items )
			{
				item.Translate( translateInfo );
			}
		}
	}
}
