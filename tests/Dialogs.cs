using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	/// <summary>Helpers of the window tests: modal dialogs and controls found by their text.</summary>
	internal static class Dialogs
	{
		/// <summary>
		/// Opens a modal dialog and, once it is shown, runs the action on it (the dialog is the
		/// newest open form).
		/// </summary>
		internal static T WithDialog<T>(Func<T> open, Action<Form> act)
		{
			Timer timer = new Timer { Interval = 50 };
			Form before = Application.OpenForms[Application.OpenForms.Count - 1];
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
				if (dialog == before || !dialog.Visible)
					return;
				timer.Stop();
				act(dialog);
			};
			timer.Start();
			try { return open(); }
			finally { timer.Dispose(); }
		}

		/// <summary>The first control of the type with the text (any text for null), searched in depth.</summary>
		internal static T Find<T>(Control parent, string text) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T && (text == null || c.Text == text))
					return (T)c;
				T found = Find<T>(c, text);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>The window tests' host: a shown form with a ZenlaRenPanel in a scrolling panel, in pixels.</summary>
	public abstract class PanelHost : IDisposable
	{
		protected readonly Form m_Form;
		protected readonly ZenlaRenPanel m_Panel;

		protected PanelHost()
		{
			m_Form = new Form { ClientSize = new Size(800, 600) };
			Panel host = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
			m_Panel = new ZenlaRenPanel();
			host.Controls.Add(m_Panel);
			m_Form.Controls.Add(host);
			m_Form.Show();
			Application.DoEvents();
			m_Panel.DocumentManager.Settings.MeasurementUnit = MeasurementUnit.Pixel;
		}

		public void Dispose()
		{
			m_Form.Close();
			m_Form.Dispose();
		}
	}
}
