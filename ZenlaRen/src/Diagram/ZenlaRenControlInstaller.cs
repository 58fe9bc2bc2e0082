/*
 * Runs during install, rollback and uninstall of the assembly to add or remove a toolbox registry
 * entry. Install gets the assembly's folder from the installer context. Rollback and Uninstall
 * both remove the entry again.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram 
{
	[RunInstaller(true), ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ZenlaRenControlInstaller : Installer
	{
		/// <summary>
		/// The same name is used to create and to remove the registry entry, so it must stay the
		/// same across install and uninstall.
		/// </summary>
		private const string m_sVersionName = "Nevron Diagram for .NET 3.0";

		#region Constructors

		public ZenlaRenControlInstaller()
		{
		}
		
		#endregion

		#region Installation

		public override void	Install(IDictionary savedState)
		{
			base.Install(savedState);
			
			string assemblyPath = Context.Parameters["assemblypath"];
			// Keeps the text before the last backslash, which is the folder that holds the
			// assembly.
			assemblyPath = assemblyPath.Substring(0, assemblyPath.LastIndexOf("\\")); 
			
			NSystem.CreateToolboxRegistryKey(m_sVersionName, assemblyPath);
		}
		public override void Rollback( IDictionary savedState )
		{
			base.Rollback( savedState );
			// Rollback removes the entry just like Uninstall, so a failed install leaves no
			// toolbox key.
			NSystem.RemoveRegistryKeyForAssembly(m_sVersionName);
		}
		public override void Uninstall( IDictionary savedState )
		{
			base.Uninstall( savedState );
			NSystem.RemoveRegistryKeyForAssembly(m_sVersionName);
		}
	
		#endregion
	}
}
