using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// Turns every binding of the hosting control and its children into a BindingEx once the
	/// control's window exists, and shows each rejected value's ErrorMessageTag beside its control.
	/// </summary>
	public class BindingCollector : Component, ISupportInitialize
	{
		private Control m_HostingControl;
		private ErrorProvider m_ErrorProvider = new ErrorProvider();

		public BindingCollector(IContainer container)
		{
			container.Add(this);
		}

		public Control HostingControl
		{
			get { return m_HostingControl; }
			set { m_HostingControl = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			if (m_HostingControl != null)
				m_HostingControl.HandleCreated += delegate { Collect(m_HostingControl); };
		}

		private void Collect(Control control)
		{
			Binding[] bindings = new Binding[control.DataBindings.Count];
			control.DataBindings.CopyTo(bindings, 0);
			foreach (Binding binding in bindings)
			{
				if (binding is BindingEx)
					continue;
				BindingEx bindingEx = new BindingEx(binding);
				bindingEx.ValidityChanged += OnValidityChanged;
				BindingSourceEx source = binding.DataSource as BindingSourceEx;
				if (source != null)
					source.OnBindingProcessed(binding, bindingEx);
			}
			foreach (Control child in control.Controls)
				Collect(child);
		}

		private void OnValidityChanged(object sender, EventArgs e)
		{
			BindingEx bindingEx = (BindingEx)sender;
			m_ErrorProvider.SetError(bindingEx.Control, bindingEx.IsValid ? string.Empty : bindingEx.ErrorMessageTag);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_ErrorProvider.Dispose();
			base.Dispose(disposing);
		}
	}
}
