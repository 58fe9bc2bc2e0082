/*
 * Starts the WinForms application with a Wizard as main form and shows startup failures and
 * unhandled UI-thread exceptions in an error box. It also holds process-wide document and
 * parameter data, each loaded on first access and then cached in static fields. DpiScale is
 * computed once from the main form's screen resolution. ShowException and ShowWarning use the main
 * form as owner when none is given.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Wastecheck
{
	static class Program
	{
		private static DocumentData m_Document;
		private static ParameterData m_Parameter;
		private static Wizard m_MainForm;

		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main()
		{
			try
			{
				// Subscribed before Application.Run, so exceptions on the UI thread during the
				// message loop reach this handler.
				Application.ThreadException += Application_ThreadException;
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				m_MainForm = new Wizard();
				Application.Run(m_MainForm);
			}
			catch (Exception ex)
			{
				// If the Wizard constructor threw, m_MainForm is still null and the box is shown
				// without an owner.
				ShowException(m_MainForm, "Bei der Programmausführung ist eine unerwateter Fehler aufgetreten!", ex);
			}
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowException(m_MainForm, "Bei der Programmausführung ist eine unerwateter Fehler aufgetreten!", e.Exception);
			// Ends the message loop after reporting, so the application does not keep running
			// after an unhandled exception.
			Application.Exit();
		}

		/// <summary>
		/// Aktuelles Dokument
		/// </summary>
		public static DocumentData Document
		{
			get
			{
				if (m_Document == null)
				{
					m_Document = DocumentSystem.Load();
				}
				return m_Document;
			}
		}

		/// <summary>
		/// Aktuelle Parameter
		/// </summary>
		public static ParameterData Parameter
		{
			get
			{
				if (m_Parameter == null)
				{
					m_Parameter = new ParameterData();
					m_Parameter.LoadFromCsv();
				}
				return m_Parameter;
			}
		}

		/// <summary>
		/// Hauptfenster
		/// </summary>
		public static Wizard Wizard
		{
			get { return m_MainForm; }
		}

		private static float m_DpiScale = 0;
		/// <summary>
		/// Highdpi Skalierung
		/// </summary>
		public static float DpiScale
		{
			get
			{
				// Returns 1 without caching, so a later call can still measure once the form
				// exists.
				if (m_MainForm == null)
					return 1;

				// Zero marks the value as not yet computed.
				if (m_DpiScale == 0)
				{
					using (var gr = m_MainForm.CreateGraphics())
					{
						// 96 divided by the average DPI, e.g. 144 on both axes gives 96/144 ≈
						// 0.667, so the value drops below 1 on high-DPI screens.
						m_DpiScale = 96 / ((gr.DpiX + gr.DpiY) / 2);
					}
				}
				return m_DpiScale;
			}
		}

		/// <summary>
		/// Exception-Meldung anzeigen
		/// </summary>
		/// <param name="msg">Infotext</param>
		/// <param name="ex">Exception</param>
		/// <param name="owner">parent Form</param>
		public static void ShowException(IWin32Window owner, string msg, Exception ex)
		{
			if (owner == null)
				owner = m_MainForm;

			msg += Environment.NewLine;
			msg += "Fehler: " + ex.Message;
			MessageBox.Show(owner, msg, "Fehlermeldung", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Warnung anzeigen
		/// </summary>
		/// <param name="msg">Infotext</param>
		/// <param name="owner">parent Form</param>
		public static void ShowWarning(IWin32Window owner, string msg)
		{
			if (owner == null)
				owner = m_MainForm;

			MessageBox.Show(owner, msg, "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

	}
}
