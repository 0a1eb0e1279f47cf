// Stand-in for the ChartFX Lite charting library (not served by any package registry): only the members Timetracker calls.
// It draws series 0 as a plain bar chart, each bar labelled with its legend text and value.
using System.Drawing;
using System.Windows.Forms;

namespace SoftwareFX.ChartFX.Lite
{
	public enum COD
	{
		Values
	}

	public class Chart : Control
	{
		internal double[,] values;
		internal string[] legends;
		private ChartValues valueData;
		private ChartLegend legendData;

		public Chart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
			valueData = new ChartValues(this);
			legendData = new ChartLegend(this);
		}

		public ChartValues Value
		{
			get { return valueData; }
		}

		public ChartLegend Legend
		{
			get { return legendData; }
		}

		/// <summary>
		/// Stored but never read, so setting it draws no toolbar here, unlike ChartFX Lite, where
		/// true shows the chart's toolbar.
		/// </summary>
		public bool ToolBar { get; set; }

		/// <summary>
		/// The type is ignored and any earlier values and legends are dropped, so all points must
		/// be set again between OpenData and CloseData.
		/// </summary>
		public void OpenData(COD type, int series, int points)
		{
			values = new double[series, points];
			legends = new string[points];
		}

		public void CloseData(COD type)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			if( values == null )
				return;

			int count = values.GetLength(1);
			double max = 0;
			for( int i = 0; i < count; i++ )
			{
				if( values[0, i] > max )
					max = values[0, i];
			}

			// Room for the value above the bars and the legend below them.
			Rectangle area = new Rectangle(20, 30, ClientSize.Width - 40, ClientSize.Height - 70);
			if( area.Width <= 0 || area.Height <= 0 )
				return;

			float slot = (float)area.Width / count;
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.NoWrap;

			g.DrawLine(Pens.Black, area.Left, area.Bottom, area.Right, area.Bottom);
			for( int i = 0; i < count; i++ )
			{
				float height = max > 0 ? (float)(values[0, i] / max * area.Height) : 0;
				float x = area.Left + i * slot;
				RectangleF bar = new RectangleF(x + slot * 0.15f, area.Bottom - height, slot * 0.7f, height);
				g.FillRectangle(Brushes.SteelBlue, bar);
				g.DrawRectangle(Pens.Black, bar.X, bar.Y, bar.Width, bar.Height);
				g.DrawString(values[0, i].ToString("0.00"), Font, Brushes.Black, new RectangleF(x, bar.Top - Font.Height - 2, slot, Font.Height), format);
				g.DrawString(legends[i], Font, Brushes.Black, new RectangleF(x, area.Bottom + 4, slot, Font.Height), format);
			}
		}
	}

	public class ChartValues
	{
		private Chart chart;

		internal ChartValues(Chart chart)
		{
			this.chart = chart;
		}

		public double this[int series, int point]
		{
			get { return chart.values[series, point]; }
			set { chart.values[series, point] = value; }
		}
	}

	public class ChartLegend
	{
		private Chart chart;

		internal ChartLegend(Chart chart)
		{
			this.chart = chart;
		}

		public string this[int point]
		{
			get { return chart.legends[point]; }
			set { chart.legends[point] = value; }
		}
	}
}
