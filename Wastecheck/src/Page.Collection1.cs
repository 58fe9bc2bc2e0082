/*
 * Shows a wizard page with two waste inputs, paper and biogenic waste, inside a panel that is kept
 * horizontally centred. The constructor gives each input its waste key, and Apply, UpdateControls
 * and Validate forward the page's calls to every WasteInput in the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wastecheck
{
    ///<summary>
    /// User input page.
    ///</summary>
    public class Page3 : PageBase
    {
        private System.ComponentModel.IContainer components;

        private WasteInput wiPaper;
        private WasteInput wiBiogenic;
        private System.Windows.Forms.Panel panel;



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.wiPaper = new Wastecheck.WasteInput();
            this.wiBiogenic = new Wastecheck.WasteInput();
            this.panel = new System.Windows.Forms.Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            
            this.wiPaper.CollectIsleText = "Zentrale Sammelstelle";
            this.wiPaper.Location = new System.Drawing.Point(8, 8);
            this.wiPaper.Mass = float.NaN;
            this.wiPaper.Name = "wiPaper";
            this.wiPaper.SeperateSystemChecked = false;
            this.wiPaper.Size = new System.Drawing.Size(248, 208);
            this.wiPaper.TabIndex = 1;
            this.wiPaper.TabStop = false;
            this.wiPaper.Title = "Papier";
            this.wiPaper.TitleInfo = "SN 18718 (Zeitungen, Zeitschriften, Schreib- und Druckpapier, Bücher,…)";
            this.wiPaper.Volume = float.NaN;
            this.wiPaper.WasteKey = "";
            this.wiPaper.Validating += new System.ComponentModel.CancelEventHandler(this.wi_Validating);
            
            this.wiBiogenic.CollectIsleText = "Zentrale Sammelstelle";
            this.wiBiogenic.Location = new System.Drawing.Point(262, 8);
            this.wiBiogenic.Mass = float.NaN;
            this.wiBiogenic.Name = "wiBiogenic";
            this.wiBiogenic.SeperateSystemChecked = false;
            this.wiBiogenic.Size = new System.Drawing.Size(248, 208);
            this.wiBiogenic.TabIndex = 2;
            this.wiBiogenic.TabStop = false;
            this.wiBiogenic.Title = "Bioabfall";
            this.wiBiogenic.TitleInfo = "SN 92401 (Speisereste, Küchenabfälle, Baum- und Strauchschnitt, …)";
            this.wiBiogenic.Volume = float.NaN;
            this.wiBiogenic.WasteKey = "";
            this.wiBiogenic.Validating += new System.ComponentModel.CancelEventHandler(this.wi_Validating);
            
            this.panel.Controls.Add(this.wiPaper);
            this.panel.Controls.Add(this.wiBiogenic);
            this.panel.Location = new System.Drawing.Point(129, 42);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(520, 222);
            this.panel.TabIndex = 15;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.panel);
            this.Name = "Page3";
            this.Size = new System.Drawing.Size(764, 446);
            this.Resize += new System.EventHandler(this.Page3_Resize);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public Page3()
        {
            // The designer sets WasteKey to an empty string, so the keys are assigned after
            // InitializeComponent to take effect.
            InitializeComponent();

            // Map the waste inputs to the waste keys used in DocumentData:
            this.wiPaper.WasteKey = "W02";
            this.wiBiogenic.WasteKey = "W03";
        }

        public override string Title
        {
            get { return "Getrennt gesammelte haushaltsähnliche Abfälle"; }
        }

        public override void Apply(DocumentData doc)
        {
            // Bei allen Eingabeelementen von diesem Panel "Apply" aufrufen:
            foreach (Control c in panel.Controls)
            {
                if (c is WasteInput)
                    (c as WasteInput).Apply(doc);
            }
        }

        public override void UpdateControls(DocumentData doc)
        {
            // Bei allen Eingabeelementen von diesem Panel "UpdateConrols" aufrufen:
            foreach (Control c in panel.Controls)
            {
                if (c is WasteInput)
                    (c as WasteInput).UpdateConrols(doc);
            }
        }

        public override bool Validate()
        {
            // Kann sich aendern:
            bool bok = true;
            // &= does not short-circuit, so every input is validated even after one fails, and the
            // page is valid only if all are.
            foreach (Control c in panel.Controls)
            {
                if (c is WasteInput)
                    bok &= (c as WasteInput).Validate();
            }

            return bok;
        }

        /// <summary>
        /// Runs the input's own check when focus leaves it; the result is discarded.
        /// </summary>
        void wi_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (sender as WasteInput).Validate();
        }

        private void Page3_Resize(object sender, EventArgs e)
        {
            // With a width of 764 and a panel width of 520, Left becomes (764 - 520) / 2 = 122.
            panel.Left = (Width - panel.Width) / 2;
        }
    }
}
