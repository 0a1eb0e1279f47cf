// Stand-in for the Salamander CollapsiblePanel library (not served by any package registry): only the members Timetracker calls.
// A CollapsiblePanel has a title strip that collapses and expands it; a CollapsiblePanelBar stacks the panels.
using System.Drawing;
using System.Windows.Forms;

namespace Salamander.Windows.Forms
{
	public enum PanelState
	{
		Expanded,
		Collapsed
	}

	public class CollapsiblePanel : Panel
	{
		internal const int TitleHeight = 25;

		private string titleText = "";
		private PanelState panelState = PanelState.Expanded;
		private int expandedHeight;
		internal bool settingBounds;

		public CollapsiblePanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public string TitleText
		{
			get { return titleText; }
			set
			{
				titleText = value;
				Invalidate();
			}
		}

		public PanelState PanelState
		{
			get { return panelState; }
			set
			{
				if( value == panelState )
					return;
				if( value == PanelState.Collapsed )
				{
					expandedHeight = Height;
					panelState = value;
					Height = TitleHeight;
				}
				else
				{
					panelState = value;
					Height = expandedHeight;
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// Collapsed, the children keep their places (hidden below the strip) so that anchored
			// ones come back unchanged on expanding.
			if( panelState == PanelState.Collapsed )
				return;
			base.OnLayout(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if( e.Button == MouseButtons.Left && e.Y < TitleHeight )
				PanelState = panelState == PanelState.Expanded ? PanelState.Collapsed : PanelState.Expanded;
		}

		// Mono raises SizeChanged before it moves the X window, so a panel moved from inside its
		// own bounds change would be put back afterwards: the bar stacks only once it is done.
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			bool outer = settingBounds;
			settingBounds = true;
			base.SetBoundsCore(x, y, width, height, specified);
			settingBounds = outer;
			CollapsiblePanelBar bar = Parent as CollapsiblePanelBar;
			if( !outer && bar != null )
				bar.Stack();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle strip = new Rectangle(0, 0, ClientSize.Width, TitleHeight);
			e.Graphics.FillRectangle(SystemBrushes.ControlDark, strip);
			using( Font bold = new Font(Font, FontStyle.Bold) )
			{
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				strip.Inflate(-6, 0);
				e.Graphics.DrawString(titleText, bold, SystemBrushes.ControlLightLight, strip, format);
			}
		}
	}

	public class CollapsiblePanelBar : Panel
	{
		private const int Spacing = 8;

		private bool stacking;
		private bool again;

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			Stack();
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			Stack();
		}

		// Places the panels top to bottom in the order they were added. Moving a panel can change
		// another's height (through the program's SizeChanged handlers), which stacks again; a
		// panel still inside its own bounds change stacks when that is done.
		internal void Stack()
		{
			if( stacking )
			{
				again = true;
				return;
			}
			stacking = true;
			do
			{
				again = false;
				int y = Spacing;
				foreach( Control c in Controls )
				{
					CollapsiblePanel panel = c as CollapsiblePanel;
					if( panel == null )
						continue;
					Rectangle place = new Rectangle(Spacing, y, System.Math.Max(0, ClientSize.Width - 2 * Spacing), panel.Height);
					if( !panel.settingBounds && panel.Bounds != place )
						panel.Bounds = place;
					y += panel.Height + Spacing;
				}
			}
			while( again );
			stacking = false;
		}
	}
}
