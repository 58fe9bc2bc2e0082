using System;
using System.Windows.Forms;

namespace Wastecheck
{
    /// <summary>
    /// Die Basis-Klasse für alle Seiten-Controls
    /// </summary>
    public class PageBase : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public PageBase()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Eine Zeichenkette, die den Tital dieser Seite repräsentiert
        /// </summary>
        public virtual String Title
        {
            get
            {
                // Pages that do not override this show an empty title.
                return String.Empty;
            }
        }

        /// <summary>
        /// Überträgt die in der Oberfläche eingegebenen Werte in das Datenmodell
        /// </summary>
        public virtual void Apply(DocumentData doc)
        {
        }

        /// <summary>
        /// Überträgt Information aus dem Datenmodell in die Oberfläche
        /// </summary>
        public virtual void UpdateControls(DocumentData doc)
        {
        }

        /// <summary>
        /// Überprüft die in der Oberfläche eingegebenen Daten auf ihre Richtigkeit
        /// </summary>
        public virtual bool Validate()
        {
            // By default a page always reports its input as valid, so pages without their own
            // checks never reject entries.
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // This runs whether or not disposing is set, so the base control can always release
            // its resources.
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PageBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "PageBase";
			this.Size = new System.Drawing.Size(684, 323);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
