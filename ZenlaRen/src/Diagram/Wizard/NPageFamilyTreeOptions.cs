/*
 * Wizard page where the user sets the family-tree template's children count in a numeric box that
 * starts at 2 and is capped at 20. Each change to the value calls UpdateDiagram. UpdateSettings
 * copies the count into an NFamilyTreeTemplate and shows the resulting total node count.
 */
#region Using directives

using System;

using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Templates;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Wizard;



using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;

#endregion

namespace ZenlaRen.Diagram.Wizard
{
	/// <summary>
	/// Wizard page with the options of the family tree template.
	/// </summary>
	[ToolboxItem(false)]
	class NPageFamilyTreeOptions : NPageOptionsBase
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private Label label1;
		private NumericUpDown numericUpDownChildrenCount;
		private Label labelTotalShapes;
		private Label label2;

		#region Construction and destruction
		public NPageFamilyTreeOptions(ZenlaRenWizardForm form)
			: base(form)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownChildrenCount = new System.Windows.Forms.NumericUpDown();
			this.labelTotalShapes = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownChildrenCount)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 20);
			this.label1.TabIndex = 0;
			this.label1.Text =		"Children Count:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownChildrenCount
			// 
			this.numericUpDownChildrenCount.Location = new System.Drawing.Point(96, 16);
			this.numericUpDownChildrenCount.Maximum = new System.Decimal(new int[] {
																	 20,
																	 0,
																	 0,
																	 0});
			this.numericUpDownChildrenCount.Name = "numericUpDownChildrenCount";
			this.numericUpDownChildrenCount.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownChildrenCount.TabIndex = 1;
			this.numericUpDownChildrenCount.Value = new System.Decimal(new int[] {
																	 2,
																	 0,
																	 0,
																	 0});
			this.numericUpDownChildrenCount.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// labelTotalShapes
			// 
			this.labelTotalShapes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTotalShapes.Location = new System.Drawing.Point(112, 288);
			this.labelTotalShapes.Name = "labelTotalShapes";
			this.labelTotalShapes.Size = new System.Drawing.Size(88, 16);
			this.labelTotalShapes.TabIndex = 4;
			this.labelTotalShapes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 288);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Total Nodes Count:";
			// 
			// NPageFamilyTreeOptions
			// 
			this.Controls.Add(this.labelTotalShapes);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.numericUpDownChildrenCount);
			this.Controls.Add(this.label1);
			this.Name = "NPageFamilyTreeOptions";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownChildrenCount)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		internal override void UpdateSettings(ZenlaRenTemplateBase template)
		{
			// Any other template type is ignored, leaving both the template and the total label
			// unchanged.
			if (!(template is NFamilyTreeTemplate))
				return;

			NFamilyTreeTemplate tmpl = (NFamilyTreeTemplate)template;
			tmpl.m_nChildrenCount = (int)numericUpDownChildrenCount.Value;
			// The total is the children plus two more nodes; for example, 3 children shows 5.
			int nTotalCount = tmpl.m_nChildrenCount + 2;

			labelTotalShapes.Text = nTotalCount.ToString();
		}

		#endregion

		#region UI Event Handlers
		
		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		#endregion
	}
}
