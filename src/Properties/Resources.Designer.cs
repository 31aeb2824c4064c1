using System.Drawing;
using System.Resources;

namespace PelbeFen.Properties
{
    /// <summary>
    /// Strongly typed access to the resources in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("PelbeFen.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static Bitmap Logo
        {
            get { return (Bitmap)ResourceManager.GetObject("Logo"); }
        }
    }
}
