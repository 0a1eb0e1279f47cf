// Stand-in for the Crownwood Magic TabControl library (not served by any package registry): only the members Timetracker calls.
using System;

namespace Crownwood.Magic.Controls
{
	public class TabControl : System.Windows.Forms.TabControl
	{
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// Enter comes after the code that showed the page has run, as focus events do, and only
			// if the page is still the one shown.
			TabPage page = SelectedTab as TabPage;
			if (page != null && IsHandleCreated)
				BeginInvoke(new System.Windows.Forms.MethodInvoker(page.RaiseEnter));
			else if (page != null)
				page.RaiseEnter();
		}
	}

	public class TabPage : System.Windows.Forms.TabPage
	{
		public bool Selected
		{
			get
			{
				System.Windows.Forms.TabControl parent = Parent as System.Windows.Forms.TabControl;
				return parent != null && parent.SelectedTab == this;
			}
			set
			{
				System.Windows.Forms.TabControl parent = Parent as System.Windows.Forms.TabControl;
				if (value && parent != null)
					parent.SelectedTab = this;
			}
		}

		// Enter is raised only when the page becomes the shown page, not at focus moves inside it.
		protected override void OnEnter(EventArgs e)
		{
		}

		internal void RaiseEnter()
		{
			if (Selected)
				base.OnEnter(EventArgs.Empty);
		}
	}
}
