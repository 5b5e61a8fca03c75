using System.Resources;

namespace GaldeRex.Properties
{
	// The alarm sounds (Resources.resx), read by name through the ResourceManager.
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null) resourceMan = new ResourceManager("GaldeRex.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}
	}
}
