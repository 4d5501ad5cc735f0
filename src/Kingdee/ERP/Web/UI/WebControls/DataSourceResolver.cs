using System.Collections; 
using System.ComponentModel;
using System.Web;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public class DataSourceResolver
	{ 
		public DataSourceResolver(){} 

		/// <summary>
		/// Returns null for a null source, or for a source that is neither an IListSource nor an
		/// IEnumerable.
		/// </summary>
		public IEnumerable GetResolvedDataSource(object dataSource, string dataMember)
		{
			if (dataSource == null)
			{
				return null;
			}
 
			IListSource listSource = dataSource as IListSource;
			if (listSource != null)
			{
				IList enumerable = listSource.GetList(); 
				// A list that is not a collection of lists is returned directly.
				if (listSource.ContainsListCollection == false)
				{
					return enumerable;
				}

				IList array1 = enumerable as IList;
				if ((array1 != null) && ((array1 is ITypedList)))
				{
					ITypedList list1 = (ITypedList) array1;
					PropertyDescriptorCollection descriptors1 = list1.GetItemProperties(new PropertyDescriptor[0]);
					if ((descriptors1 != null) && (descriptors1.Count != 0))
					{
						PropertyDescriptor descriptor1 = null;
						// An empty data member selects the first list property.
						if ((dataMember == null) || (dataMember.Length == 0))
						{
							descriptor1 = descriptors1[0];
						}
						else
						{
							descriptor1 = descriptors1.Find(dataMember, true);
						}
						if (descriptor1 != null)
						{
							// Reads the list property from the first row, so an empty list throws
							// here.
							object obj1 = enumerable[0];
							object obj2 = descriptor1.GetValue(obj1);
							if ((obj2 != null) && (obj2 is IEnumerable))
							{
								return (IEnumerable) obj2;
							}
						}
						// Thrown when the named member is not found or its value is not
						// enumerable.
						throw new HttpException("ListSource_Missing_DataMember");
					}
					throw new HttpException("ListSource_Without_DataMembers");
				}
			}

			if (dataSource is IEnumerable)
			{ 
				return (IEnumerable) dataSource;
			}
			return null;
		}
	} 
}
