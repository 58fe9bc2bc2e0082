/*
 * Shows a second wizard page with two production waste inputs, non-hazardous and hazardous, inside
 * a panel kept horizontally centred. The constructor assigns the waste keys. Apply, UpdateControls
 * and Validate hand the page's calls on to each input control in the panel, testing for WasteInput
 * and then WasteInputProd.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wastecheck
{
    public class Page6 : PageBase
    {
        private System.ComponentModel.IContainer components;

        private WasteInputProd wip19;
        private WasteInputProd wip16;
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
            this.wip19 = new Wastecheck.WasteInputProd();
            this.wip16 = new Wastecheck.WasteInputProd();
            this.panel = new System.Windows.Forms.Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            
            this.wip19.Location = new System.Drawing.Point(262, 8);
            this.wip19.Mass = float.NaN;
            this.wip19.Name = "wip19";
            this.wip19.Size = new System.Drawing.Size(248, 208);
            this.wip19.TabIndex = 13;
            this.wip19.Title1 = "Sonstige produktionsspezifische";
            this.wip19.Title2 = "Abfälle, gefährlich";
            this.wip19.Volume = float.NaN;
            this.wip19.WasteKey = "";
            
            this.wip16.Location = new System.Drawing.Point(8, 8);
            this.wip16.Mass = float.NaN;
            this.wip16.Name = "wip16";
            this.wip16.Size = new System.Drawing.Size(248, 208);
            this.wip16.TabIndex = 12;
            this.wip16.Title1 = "Sonstige produktionsspezifische";
            this.wip16.Title2 = "Abfälle, nicht gefährlich";
            this.wip16.Volume = float.NaN;
            this.wip16.WasteKey = "";
            
            this.panel.Controls.Add(this.wip19);
            this.panel.Controls.Add(this.wip16);
            this.panel.Location = new System.Drawing.Point(131, 50);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(520, 222);
            this.panel.TabIndex = 14;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.panel);
            this.Name = "Page6";
            this.Size = new System.Drawing.Size(764, 446);
            this.Resize += new System.EventHandler(this.Page6_Resize);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        public Page6()
        {
            // Keys are set after InitializeComponent, which leaves them empty; wip16 gets W16 and
            // wip19 gets W19.
            InitializeComponent();

            // Map the waste inputs to the waste keys used in DocumentData:
            this.wip16.WasteKey = "W16";
            this.wip19.WasteKey = "W19";
        }

        public override string Title
        {
            get { return "Getrennt gesammelte Abfälle aus Produktion oder Dienstleistungen (2 von 2)"; }
        }

        public override void Apply(DocumentData doc)
        {
            // Bei allen Eingabeelementen von diesem Panel "Apply" aufrufen:
            foreach (Control c in panel.Controls)
            {
                // WasteInput is tested first, so a control that is a WasteInput takes that branch
                // and never reaches the WasteInputProd one.
                if (c is WasteInput)
                    (c as WasteInput).Apply(doc);
                else if (c is WasteInputProd)
                    (c as WasteInputProd).Apply(doc);
            }
        }

        public override void UpdateControls(DocumentData doc)
        {
            // Bei allen Eingabeelementen von diesem Panel "UpdateConrols" aufrufen:
            foreach (Control c in panel.Controls)
            {
                if (c is WasteInput)
                    (c as WasteInput).UpdateConrols(doc);
                else if (c is WasteInputProd)
                    (c as WasteInputProd).UpdateConrols(doc);
            }
        }

        public override bool Validate()
        {
            // Kann sich aendern:
            bool bok = true;
            // The non-short-circuiting &= validates every input, so all of them can show their
            // errors; one failure makes the result false.
            foreach (Control c in panel.Controls)
            {
                if (c is WasteInput)
                    bok &= (c as WasteInput).Validate();
                else if (c is WasteInputProd)
                    bok &= (c as WasteInputProd).Validate();
            }

            return bok;
        }

        void wi_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (sender as WasteInput).Validate();
        }

        void wip_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (sender as WasteInputProd).Validate();
        }

        private void Page6_Resize(object sender, EventArgs e)
        {
            // With a width of 764 and a panel width of 520 the panel's left edge lands at 122,
            // leaving equal space on both sides.
            panel.Left = (Width - panel.Width) / 2;
        }
    }
}
