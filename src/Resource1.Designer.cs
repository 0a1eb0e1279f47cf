namespace Timetracker
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Resources;

	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[System.Diagnostics.DebuggerNonUserCode]
	internal class Resource1
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resource1()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if( object.ReferenceEquals(resourceMan, null) )
				{
					ResourceManager temp = new ResourceManager("Timetracker.Resource1", typeof(Resource1).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static Icon start
		{
			get
			{
				return (Icon)ResourceManager.GetObject("start", resourceCulture);
			}
		}

		internal static Icon start1
		{
			get
			{
				return (Icon)ResourceManager.GetObject("start1", resourceCulture);
			}
		}

		internal static Icon start2
		{
			get
			{
				return (Icon)ResourceManager.GetObject("start2", resourceCulture);
			}
		}

		internal static Icon start3
		{
			get
			{
				return (Icon)ResourceManager.GetObject("start3", resourceCulture);
			}
		}

		internal static Icon start4
		{
			get
			{
				return (Icon)ResourceManager.GetObject("start4", resourceCulture);
			}
		}

		internal static Icon stop
		{
			get
			{
				return (Icon)ResourceManager.GetObject("stop", resourceCulture);
			}
		}
	}
}
