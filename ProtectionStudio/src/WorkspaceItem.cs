/*
 * Node of the workspace tree that ConnectionManager builds. Folder nodes get only a Name, while
 * workspace nodes also carry id, schema, quota text, state and source workspace.
 */
using System;
using System.Collections.Generic;
using Interfaces.Common;

namespace ProtectionStudio
{
	class WorkspaceItem
	{
		//common
		public WorkspaceItem Parent = null;
		public List<WorkspaceItem> Children = new List<WorkspaceItem>();
		public string Name = string.Empty;
		public string SchemaName = string.Empty;
		public string Container = string.Empty;
		public string Quotas = string.Empty;
		public int Id = -1;
		public WorkspaceState State = WorkspaceState.NotAssignment;
		public WorkspaceType Type = WorkspaceType.Container;
		public object Tag = null;
	}
}
