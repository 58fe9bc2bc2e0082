/*
 * Fills a diagram template loaded from the application folder with a company's waste data and
 * renders it to a bitmap or a JPEG file. The constructor loads the template and binds each named
 * arrow slot to its link, label node and optional end node, hiding all of them. Every render first
 * applies the data: it relabels the input, output and company nodes, then walks fixed lists of
 * waste keys and fills the slots of each group in turn, scaling arrow width by the largest mass.
 * The export itself runs with the page frame turned off, and the frame is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Wastecheck
{
    /// <summary>
    /// Fills the ZenlaRen template with a company's waste rows and renders it as an image.
    /// </summary>
    class DiagramImageBuilder
    {
        private DocumentData m_Doc;
        /// <summary>
        /// Template document shared by every Flow, which looks up its link and nodes here, so it
        /// must be loaded before any Flow is created.
        /// </summary>
        private ZenlaRen.Diagram.NDocument m_DiagramDoc;

        /// <summary>
        /// Arrow slots per group, named as in the template; ApplyData fills them in list order.
        /// </summary>
        private List<Flow> m_HFlows;
        private List<Flow> m_DFlows;
        private List<Flow> m_VFlows;
        private List<Flow> m_GFlows;

        public DiagramImageBuilder(DocumentData doc)
        {
            m_Doc = doc;

            // Must come before the Flow lists below, because each Flow constructor searches this
            // document.
            m_DiagramDoc = this.LoadDiagramDocument();

            m_HFlows = new List<Flow>();
            m_HFlows.Add(new Flow(this, "H01"));
            m_HFlows.Add(new Flow(this, "H02"));
            m_HFlows.Add(new Flow(this, "H03"));
            m_HFlows.Add(new Flow(this, "H04"));

            m_DFlows = new List<Flow>();
            m_DFlows.Add(new Flow(this, "D01"));
            m_DFlows.Add(new Flow(this, "D02"));
            m_DFlows.Add(new Flow(this, "D03"));
            m_DFlows.Add(new Flow(this, "D04"));
            m_DFlows.Add(new Flow(this, "D05"));
            m_DFlows.Add(new Flow(this, "D06"));
            m_DFlows.Add(new Flow(this, "D07"));

            m_VFlows = new List<Flow>();
            m_VFlows.Add(new Flow(this, "V01"));
            m_VFlows.Add(new Flow(this, "V02"));
            m_VFlows.Add(new Flow(this, "V03"));
            m_VFlows.Add(new Flow(this, "V04"));
            m_VFlows.Add(new Flow(this, "V05"));
            m_VFlows.Add(new Flow(this, "V06"));
            m_VFlows.Add(new Flow(this, "V07"));
            m_VFlows.Add(new Flow(this, "V08"));
            m_VFlows.Add(new Flow(this, "V09"));

            m_GFlows = new List<Flow>();
            m_GFlows.Add(new Flow(this, "G01"));
        }

        private ZenlaRen.Diagram.NDocument LoadDiagramDocument()
        {
            var docManager = new ZenlaRen.Diagram.NDocumentManager();
            // Measures at 96 dpi; with MeasurementUnit set to millimeters, the document works in
            // millimeters.
            docManager.RenderSurfaceDescriptor = new ZenlaRen.Utility.NRenderSurfaceDescriptor(96.0f, 96.0f, SizeF.Empty);
            docManager.UpdateBackpointers(null);
            docManager.Reset();
            docManager.Settings.MeasurementUnit = ZenlaRen.Utility.MeasurementUnit.Millimeters;

            var doc = docManager.Document;
            // Suspends undo history, since the changes made here are never undone.
            doc.History.Suspend = true;

            string templateFile = System.IO.Path.Combine(Application.StartupPath, "Diagram.ndf");
            doc.State.LoadFromFile(templateFile);
            // Font sizes are scaled once at load time, not on each render.
            RescaleFonts(doc);
            return doc;
        }

        internal Bitmap BuildImage()
        {
            // Data is written into the template on every call, before the frame is switched off.
            this.ApplyData();
            var backup = m_DiagramDoc.Background.FrameType;
            try
            {
                // Hides the page frame only for the export; the finally block restores it even if
                // rendering throws.
                m_DiagramDoc.Background.FrameType = ZenlaRen.GraphicsCore.FrameType.None;
                var image = this.CreateExporter(m_DiagramDoc);
                return image.RenderToBitmap();
            }
            finally
            {
                m_DiagramDoc.Background.FrameType = backup;
            }
        }

        internal void ExportImage(string fileName)
        {
            this.ApplyData();
            var backup = m_DiagramDoc.Background.FrameType;
            try
            {
                m_DiagramDoc.Background.FrameType = ZenlaRen.GraphicsCore.FrameType.None;
                var image = this.CreateExporter(m_DiagramDoc);
                image.SaveToImageFile(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            finally
            {
                m_DiagramDoc.Background.FrameType = backup;
            }
        }

        private ZenlaRen.Diagram.NImageExport CreateExporter(ZenlaRen.Diagram.NDocument nDoc)
        {
            var exporter = new ZenlaRen.Diagram.NImageExport(nDoc);

            // Renders at 300 dpi in 24-bit RGB without antialiasing; both public export methods
            // share these settings.
            exporter.DpiX = 300;
            exporter.DpiY = 300;

            exporter.ExportedContent = ZenlaRen.Diagram.ExportedDocumentContent.Everything;
            exporter.GrayScale = false;

            exporter.UseAntialiasing = false;
            exporter.PixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;

            return exporter;
        }

        private void ApplyData()
        {
            // One maximum across all waste rows, so arrow widths are comparable across every
            // group.
            float maxFlow = GetMaxFlow();
            float maxWidth = 10;

            this.UpdateInOut();
            this.UpdateCompany();

            // Key order sets slot order: in the D group, W19 fills D01 if applicable. Each key
            // list is as long as its flow list (4, 7, 9 and 1), so the slot index cannot run past
            // the end.
            this.ApplyData(m_HFlows, maxFlow, maxWidth, "W01", "W02", "W03", "W04");
            this.ApplyData(m_DFlows, maxFlow, maxWidth, "W19", "W16", "W21", "W18", "W17", "W15", "W14");
            this.ApplyData(m_VFlows, maxFlow, maxWidth, "W05", "W06", "W07", "W08", "W09", "W10", "W11", "W12", "W13");
            this.ApplyData(m_GFlows, maxFlow, maxWidth, "W20");
        }

        private void ApplyData(List<Flow> flows, float maxFlowValue, float maxWidth, params string[] wasteKeys) 
        {
            // Counts only applicable rows, so they fill the slots from the start with no gaps;
            // slots left over stay hidden from the constructor.
            int i = 0;
            foreach (var key in wasteKeys) 
            {
                var row = m_Doc.Waste.FindByWasteKey(key);
                if ((row != null) && row.IsApplicable())
                {
                    flows[i++].ApplyData(maxFlowValue, maxWidth, row);
                }
            }
         
        }

        private void UpdateCompany() 
        {
            foreach (ZenlaRen.Diagram.NNode node in m_DiagramDoc.Nodes)
            {
                // Template placeholder for the company; only the first match is replaced, with the
                // name from the first master-data row.
                if (node.BoxText == "P1")
                {
                    node.BoxText = m_Doc.MasterData[0].Name;
                    break;
                }
            }
        }

        private void HideNode(string boxText) 
        {
            foreach (ZenlaRen.Diagram.NNode node in m_DiagramDoc.Nodes)
            {
                if (node.BoxText == boxText)
                {
                    node.Visible = false;
                    return;
                }
            }
        }

        private void MakeOval(string boxText) 
        {
            foreach (ZenlaRen.Diagram.NNode node in m_DiagramDoc.Nodes)
            {
                if (node.BoxText == boxText && node is ZenlaRen.Diagram.NShapeNode)
                {
                    var shape = (ZenlaRen.Diagram.NShapeNode)node;
                    shape.Style = ZenlaRen.Diagram.ShapeStyle.Ellipse;
                    shape.Border.Color = Color.FromArgb(201, 210, 143);
                    shape.SendToBack();
                    shape.BoxText = string.Empty;
                    break;
                }
            }
        }

        private void UpdateInOut()
        {
            HideNode("P2");
            HideNode("P3");
            
            // Links whose text starts with "50" lose that text and are drawn solid.
            foreach (ZenlaRen.Diagram.NLineLink link in m_DiagramDoc.Links)
            {
                if (link.BoxText.StartsWith("50"))
                {
                    link.LineProps.Pattern = ZenlaRen.GraphicsCore.LinePattern.Solid;
                    link.BoxText = string.Empty;
                }
            }

            // Template placeholders for the input and output nodes are swapped for fixed German
            // labels in black.
            foreach (ZenlaRen.Diagram.NShapeNode node in m_DiagramDoc.Nodes)
            {
                if (node.BoxText == "IN")
                {
                    node.BoxText = "Roh-, Hilfs-, Betriebsstoffe";
                    node.TextProperties.FillEffect.Color = System.Drawing.Color.Black;
                }
                else if (node.BoxText == "OUT") 
                {
                    node.BoxText = "Produkte";
                    node.TextProperties.FillEffect.Color = System.Drawing.Color.Black;
                }
            }
        }

        /// <summary>
        /// Starts at 1, so the divisor in Flow.ApplyData is never below 1 and an all-NaN or
        /// all-small table cannot divide by zero. Example: masses 3 and 12 give 12; masses 0.2 and
        /// NaN give 1.
        /// </summary>
        private float GetMaxFlow()
        {
            float max = 1f;
            foreach (var wasteRow in m_Doc.Waste)
            {
                if (!float.IsNaN(wasteRow.Mass))
                {
                    max = Math.Max(wasteRow.Mass, max);
                }
            }
            return max;
        }

        private void RescaleFonts(ZenlaRen.Diagram.NDocument doc) 
        {
            // At a scale of exactly 1 the fonts are left as they are.
            if (Program.DpiScale == 1.0f)
            {
                return;
            }

            foreach (ZenlaRen.Diagram.NNode node in doc.Nodes) 
            {
                if (node is ZenlaRen.Diagram.NShapeNode)
                {
                    RescaleFonts((ZenlaRen.Diagram.NShapeNode)node);
                }
            }
        }

        private void RescaleFonts(ZenlaRen.Diagram.NShapeNode node) 
        {
            node.TextProperties.Font = RescaleFont(node.TextProperties.Font);
        }

        private System.Drawing.Font RescaleFont(System.Drawing.Font font) 
        {
            // Only the size changes; family, style, unit and charset are copied. Example: 8 pt at
            // a scale of 1.25 becomes 10 pt.
            var size = font.Size * Program.DpiScale;
            var scaled = new System.Drawing.Font(
                font.FontFamily,
                size,
                font.Style,
                font.Unit,
                font.GdiCharSet,
                font.GdiVerticalFont);
            return scaled;
        }

        /// <summary>
        /// One arrow slot: the template link with the slot's key as its text, the node labelled
        /// with the same key, and, if the link ends at a node labelled "E", that end node. All of
        /// them are shown or hidden together.
        /// </summary>
        private class Flow
        {
            private DiagramImageBuilder m_dib;
            private ZenlaRen.Diagram.NLineLink m_Link;
            private ZenlaRen.Diagram.NShapeNode m_ExportShape;
            private ZenlaRen.Diagram.NShapeNode m_Label;

            public Flow(DiagramImageBuilder dib, string flowKey)
            {
                m_dib = dib;
                InitLink(flowKey);
                InitLabel(flowKey);
                Visible = false;
            }

            private void InitLink(string key)
            {
                foreach (ZenlaRen.Diagram.NLineLink link in m_dib.m_DiagramDoc.Links)
                {
                    if (link.BoxText == key)
                    {
                        m_Link = link;
                        var to = m_Link.GetToNode();
                        // Only an end node with the text "E" is tied to this slot's visibility;
                        // any other end node stays as it is.
                        if (string.Equals(to.BoxText, "E"))
                        {
                            m_ExportShape = (ZenlaRen.Diagram.NShapeNode)to;
                        }
                        break;
                    }
                }
            }

            private void InitLabel(string key)
            {
                foreach (ZenlaRen.Diagram.NNode node in m_dib.m_DiagramDoc.Nodes)
                {
                    if (node.BoxText == key)
                    {
                        m_Label = (ZenlaRen.Diagram.NShapeNode)node;
                        break;
                    }
                }
            }

            public void ApplyData(float maxFlowValue, float maxWidth, DocumentData.WasteRow row)
            {
                // Rows with no mass, or with neither separate collection flag set, are drawn at
                // zero width, but their mass still shows as link text. Example: mass 6, max 12,
                // maxWidth 10 gives width 5; the arrowhead becomes 5 by 5 and never drops below 2.
                var data = (float.IsNaN(row.Mass) || (!row.SeperateSys && !row.CollectIsle)) ? 0.0f : row.Mass;
                var width = data / maxFlowValue * maxWidth;

                var arrowSize = Math.Max(width, 2.0f);
                m_Link.GetToConnector().Size = new SizeF(arrowSize, arrowSize);

                var sizeF = new SizeF(width, width);
                // Converts the model-unit width to view units; the line width is truncated to an
                // int and kept at least 1, so a zero-width flow still draws a hairline.
                sizeF = m_dib.m_DiagramDoc.Mapper.Model2View(sizeF);
                m_Link.LineProps.Width = Math.Max((int)sizeF.Height, 1);
                // An empty text for a NaN mass; any other mass is printed with two decimals.
                m_Link.BoxText = float.IsNaN(row.Mass) ? string.Empty : row.Mass.ToString(Util.FloatFormat);
                m_Label.BoxText = row.Name;

                Visible = true;
            }

            /// <summary>
            /// The getter reads only the link; the setter also drives the label and, if present,
            /// the "E" node.
            /// </summary>
            private bool Visible
            {
                get
                {
                    return m_Link.Visible;
                }
                set
                {
                    m_Link.Visible = value;
                    if (m_ExportShape != null)
                    {
                        m_ExportShape.Visible = value;
                    }
                    m_Label.Visible = value;
                }
            }
        }
    }
}
