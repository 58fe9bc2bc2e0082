/*
 * Edits a size, point or rectangle of floats in a small modal dialog. EditValue asks the subclass
 * for component names and uses Split to turn the incoming value into one float per name. It builds
 * one label and one number box per component. On OK it reads the boxes back in the same order and
 * hands them to Join, which builds the new value. Any other dialog result returns the incoming
 * value untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ZenlaRen.GraphicsCore
{
	/// <summary>
	/// Modal editor for a value made of named float components (size, point, rectangle): a small
	/// dialog with one number box per component.
	/// </summary>
	public abstract class NFloatComponentsEditor : UITypeEditor
	{
		/// <summary>
		/// Names, Split and Join must agree in count and order, because each index pairs a label, a
		/// number box and a component.
		/// </summary>
		protected abstract string[] GetNames();
		protected abstract float[] Split(object value);
		protected abstract object Join(float[] components);

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			string[] names = GetNames();
			float[] components = Split(value);
			NumericUpDown[] boxes = new NumericUpDown[names.Length];

			using (Form form = new Form())
			{
				form.Text = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : "Edit";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;
				// Each row is 28 pixels high, plus 40 for margins and the button. For example, a
				// rectangle's four rows give a client height of 40 + 4*28 = 152.
				form.ClientSize = new Size(220, 40 + names.Length * 28);

				for (int i = 0; i < names.Length; i++)
				{
					Label label = new Label();
					label.Text = names[i];
					label.Location = new Point(10, 12 + i * 28);
					label.Size = new Size(70, 20);
					form.Controls.Add(label);

					NumericUpDown box = new NumericUpDown();
					box.DecimalPlaces = 2;
					// The box range is widened to the full decimal range, so negative offsets and
					// large sizes can be entered.
					box.Minimum = decimal.MinValue;
					box.Maximum = decimal.MaxValue;
					box.Value = (decimal)components[i];
					box.Location = new Point(85, 10 + i * 28);
					box.Size = new Size(120, 20);
					form.Controls.Add(box);
					boxes[i] = box;
				}

				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				// Places the button just below the last row, at the same 28-pixel step.
				ok.Location = new Point(130, 10 + names.Length * 28);
				form.Controls.Add(ok);
				form.AcceptButton = ok;

				// Closing or cancelling the dialog keeps the original object, so the grid sees no
				// change.
				if (form.ShowDialog() != DialogResult.OK)
					return value;

				// Reuses the array from Split, so every slot is overwritten from its box before
				// Join.
				for (int i = 0; i < boxes.Length; i++)
					components[i] = (float)boxes[i].Value;
				return Join(components);
			}
		}
	}

	public class NSizeEditor : NFloatComponentsEditor
	{
		protected override string[] GetNames() { return new string[] { "Width", "Height" }; }
		protected override float[] Split(object value)
		{
			// A value of another type, or null, starts the dialog at zero width and height.
			SizeF size = value is SizeF ? (SizeF)value : SizeF.Empty;
			return new float[] { size.Width, size.Height };
		}
		protected override object Join(float[] c) { return new SizeF(c[0], c[1]); }
	}

	public class NPointEditor : NFloatComponentsEditor
	{
		protected override string[] GetNames() { return new string[] { "X", "Y" }; }
		protected override float[] Split(object value)
		{
			PointF pt = value is PointF ? (PointF)value : PointF.Empty;
			return new float[] { pt.X, pt.Y };
		}
		protected override object Join(float[] c) { return new PointF(c[0], c[1]); }
	}

	public class NRectangleEditor : NFloatComponentsEditor
	{
		protected override string[] GetNames() { return new string[] { "X", "Y", "Width", "Height" }; }
		protected override float[] Split(object value)
		{
			RectangleF rect = value is RectangleF ? (RectangleF)value : RectangleF.Empty;
			return new float[] { rect.X, rect.Y, rect.Width, rect.Height };
		}
		protected override object Join(float[] c) { return new RectangleF(c[0], c[1], c[2], c[3]); }
	}
}
