using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Interfaces.ProtectionSchema;

namespace ProtectionStudio
{
	/// <summary>
	/// Holds the open workspace, its project and the studio's services, which it finds among its
	/// own types, creates and hands the workspace and the project.
	/// </summary>
	static class Controller
	{
		private static WorkspaceDescriptor m_Descriptor = new WorkspaceDescriptor();
		private static List<IService> m_Services = new List<IService>();
		private static ProjectDescriptor m_Project = null;
		private static string m_HelpFileName = string.Empty;

		public static IWorkspaceDescriptor WorkspaceDescriptor
		{
			get { return m_Descriptor; }
		}

		public static List<IService> Services
		{
			get { return m_Services; }
		}

		public static ProjectDescriptor Project
		{
			get { return m_Project; }
		}

		/// <summary>
		/// The help page of the active service.
		/// </summary>
		public static string HelpFileName
		{
			get { return m_HelpFileName; }
			set { m_HelpFileName = value; }
		}

		/// <summary>
		/// Ends with a separator, so file names are appended directly.
		/// </summary>
		public static string TempPath
		{
			get { return Path.GetTempPath(); }
		}

		public static string RtfPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Rtf") + Path.DirectorySeparatorChar; }
		}

		public static string SettingsPath
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings") + Path.DirectorySeparatorChar; }
		}

		public static CultureInfo DefaultCulture
		{
			get { return new CultureInfo(PSSettings.CultureName); }
		}

		/// <summary>
		/// Shares the signed-in connection with every ServiceBase, then creates each IService
		/// and initializes it with the workspace.
		/// </summary>
		public static void InitializeServices(bool commandLineSupport)
		{
			ServiceBase.m_Host = m_Descriptor.Host;
			ServiceBase.m_Login = PSSettings.CurrentLogin;
			ServiceBase.m_Password = PSSettings.Accounts[PSSettings.CurrentLogin];
			ServiceBase.m_WorkspaceId = m_Descriptor.WorkspaceId;
			m_Services.Clear();
			foreach (Type type in typeof(Controller).Assembly.GetTypes())
			{
				if (type.IsClass && !type.IsAbstract && typeof(IService).IsAssignableFrom(type))
				{
					IService service = (IService)Activator.CreateInstance(type);
					service.Initialize(m_Descriptor, commandLineSupport);
					m_Services.Add(service);
				}
			}
		}

		/// <summary>
		/// Builds the project from the workspace's schema (downloaded as "id.xml" into the temp
		/// folder) with the studio's overrides and groups, loads the project file when one is
		/// given, and hands the project to every service.
		/// </summary>
		public static void LoadProject(string projectFilePath)
		{
			string schema = TempPath + m_Descriptor.WorkspaceId + ".xml";
			Project project = new Project(schema, SettingsPath + "internal_templates.xml", SettingsPath + "groups.xml");
			if (projectFilePath != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(projectFilePath);
				project.LoadProject(doc, null);
			}
			ServiceBase.m_ProjectFilePath = projectFilePath;
			m_Project = new ProjectDescriptor(project);
			foreach (IService service in m_Services)
				service.LoadProject(m_Project);
		}

		public static void SaveProject(string projectFilePath)
		{
			m_Project.Project.BuildAndSaveProject(projectFilePath, null, SerializationFlags.None);
			ServiceBase.m_ProjectFilePath = projectFilePath;
			m_Project.Project.DirtyFlag = false;
		}
	}

	class ProjectDescriptor : IProjectDescriptor
	{
		private Project m_Project;

		public ProjectDescriptor(Project project)
		{
			m_Project = project;
		}

		public Project Project
		{
			get { return m_Project; }
		}
	}
}
