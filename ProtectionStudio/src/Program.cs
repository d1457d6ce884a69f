using System;
using System.Globalization;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ProtectionStudio.Tests")]

namespace ProtectionStudio
{
	static class Program
	{
		/// <summary>
		/// Signs in (dialog or command line), then opens the chosen workspace: its services are
		/// created and initialized, the project is loaded and, unless a command-line action runs
		/// it, the main window shows the services' pages.
		/// </summary>
		[STAThread]
		static void Main(string[] argv)
		{
			Application.EnableVisualStyles();
			CommandLineArgs args;
			try
			{
				args = new CommandLineArgs(argv);
			}
			catch (ArgumentException)
			{
				Environment.Exit((int)ExitCodes.InvalidCommandLineArgument);
				return;
			}
			ResManager.CurrentCulture = new CultureInfo(PSSettings.CultureName);
			Interfaces.ProtectionSchema.DefaultLocalizerImpl.CurrentLanguage = ResManager.CurrentCulture;
			ConnectionManager.WorkspaceDescriptor = Controller.WorkspaceDescriptor;
			ConnectionManager.ExecuteConnectionService(args);
			if (Environment.ExitCode != 0)
				return;

			bool commandLine = !args.IsEmpty && args.Action != string.Empty;
			Controller.InitializeServices(commandLine);
			if (commandLine)
			{
				Controller.LoadProject(ConnectionManager.ProjectFilePath);
				Environment.ExitCode = (int)ExecuteByCommandLine(args);
				return;
			}
			MainFrame form = new MainFrame();
			Open(form, ConnectionManager.ProjectFilePath);
			Application.Run(form);
		}

		/// <summary>
		/// The first service that takes the action runs it and gives the exit code.
		/// </summary>
		internal static ExitCodes ExecuteByCommandLine(CommandLineArgs args)
		{
			foreach (IService service in Controller.Services)
			{
				if (service.ExecuteProcessByCommandLine(args))
					return service.ExitCode;
			}
			return ExitCodes.WrongAction;
		}

		/// <summary>
		/// Shows the visible services' pages in the window's tree, following their visibility,
		/// runs the processes they ask for, and loads the project.
		/// </summary>
		internal static void Open(IMainWnd wnd, string projectFilePath)
		{
			foreach (IService service in Controller.Services)
			{
				service.ServiceVisibleChanged += delegate(IService s)
				{
					if (s.ServiceVisible)
						wnd.AddTreeNode(s.ParentGUID, s.GUID, s.ImageIndex, s.PagePosition, s.MenuItemPosition, s.Page);
					else
						wnd.RemoveTreeNode(s.GUID, s.Page);
				};
				service.BuildProject += delegate(ServiceType type, object[] args) { wnd.RunProcess(service, type); };
				if (service.ServiceVisible)
					wnd.AddTreeNode(service.ParentGUID, service.GUID, service.ImageIndex, service.PagePosition, service.MenuItemPosition, service.Page);
			}
			Controller.LoadProject(projectFilePath);
			// The pages write defaults while the project loads; a loaded project starts clean.
			Controller.Project.Project.DirtyFlag = false;
			Controller.Project.Project.OnDirtyFlagChanged += delegate { wnd.SaveEnabled = Controller.Project.Project.DirtyFlag; };
			wnd.ProjectFileName = projectFilePath;
			wnd.WindowCaption = Controller.WorkspaceDescriptor.WorkspaceName + " - " +
				(projectFilePath == string.Empty ? ResManager.UntitledCaption : projectFilePath);
			wnd.SelectFirstNode();
		}
	}
}
