using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// A binding source that tells interested parties when one of its bindings has been turned
	/// into a BindingEx by a BindingCollector.
	/// </summary>
	public class BindingSourceEx : BindingSource
	{
		private Dictionary<Binding, EventHandler> m_Notifications = new Dictionary<Binding, EventHandler>();

		public BindingSourceEx(IContainer container)
			: base(container)
		{
		}

		/// <summary>
		/// handler is called with the BindingEx, as sender, that replaces binding.
		/// </summary>
		public void NotifyBindingProcessing(Binding binding, EventHandler handler)
		{
			EventHandler existing;
			m_Notifications.TryGetValue(binding, out existing);
			m_Notifications[binding] = existing + handler;
		}

		internal void OnBindingProcessed(Binding binding, BindingEx bindingEx)
		{
			EventHandler handler;
			if (m_Notifications.TryGetValue(binding, out handler))
				handler(bindingEx, EventArgs.Empty);
		}
	}
}
