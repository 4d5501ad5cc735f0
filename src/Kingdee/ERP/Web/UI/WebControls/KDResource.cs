/*
 * The static constructor creates one ResourceManager for the assembly's WebControls resources.
 * Both lookups use it, either with the current UI culture or with a given culture.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public class KDResource
	{
		private static ResourceManager m_RM;
		
		static KDResource()
		{
			if(m_RM==null)
			{
				m_RM = new ResourceManager("Kingdee.ERP.Web.UI.WebControls.WebControls", typeof(KDResource).Assembly);
			}
		}
		
		public static string GetResource(string name)
		{
			return m_RM.GetString(name);
		}

		public static string GetResource(string name, CultureInfo culture)
		{
			return m_RM.GetString(name, culture);
		}
	}
}
