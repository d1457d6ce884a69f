using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using TeltaTix.SharedData;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// The workspace and project the studio hands its pages: a descriptor with the given roles and
	/// the test schema's project, built as Controller.LoadProject builds it.
	/// </summary>
	internal static class StudioPagesFixture
	{
		internal static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(StudioPagesFixture).Assembly.Location), "StudioPages", "Data");

		/// <summary>
		/// The studio's services connect to the stand-in on port as the seed's account, on its
		/// project workspace.
		/// </summary>
		internal static void SignIn(int port)
		{
			PSSettings.Port = port;
			ServiceBase.m_Host = "localhost";
			ServiceBase.m_Login = "client.test";
			ServiceBase.m_Password = "secret";
			ServiceBase.m_WorkspaceId = 9002;
		}

		internal static T Get<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		internal static void Set(object owner, string name, object value)
		{
			owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
		}

		internal static IWorkspaceDescriptor Workspace(params int[] roles)
		{
			IWorkspaceDescriptor wd = Controller.WorkspaceDescriptor;
			wd.RolesId.Clear();
			wd.RolesId.AddRange(roles);
			Set(wd, "m_SchemaName", "Test schema");
			FeatureCollection features = new FeatureCollection();
			Feature feature = new Feature();
			feature.Name = "Export";
			feature.Mask = 1;
			features.Add(feature);
			Set(wd, "m_Features", features);
			return wd;
		}

		internal static Project NewProject()
		{
			DefaultLocalizerImpl.CurrentLanguage = new System.Globalization.CultureInfo(1033);
			return new Project(Path.Combine(Data, "schema.xml"), Path.Combine(Data, "../../Settings/internal_templates.xml"), Path.Combine(Data, "../../Settings/groups.xml"));
		}

		internal class ProjectDescriptor : IProjectDescriptor
		{
			private Project m_Project;
			public ProjectDescriptor(Project project) { m_Project = project; }
			public Project Project { get { return m_Project; } }
		}
	}
}
