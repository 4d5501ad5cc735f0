/*
 * Resolves a bound object to the IEnumerable a control walks for its rows. Null gives null, and an
 * IListSource without a list collection yields its own list. One whose list is a typed list of
 * lists yields the member named by dataMember, read from the first row, and throws an
 * HttpException when no such member fits. Any other IEnumerable is returned as is, and anything
 * else gives null.
 */
using System.Collections; 
using System.ComponentModel;
using System.Web;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public class DataSourceResolver
	{ 
		public DataSourceResolver(){} 

		public IEnumerable GetResolvedDataSource(object dataSource, string dataMember)
		{
			if (dataSource == null)
			{
				return null;
			}
 
			IListSource listSource = dataSource as IListSource;
			if (listSource != null)
			{
				IList list = listSource.GetList(); 
				if (listSource.ContainsListCollection == false)
				{
					return list;
				}

				if ((list != null) && ((list is ITypedList)))
				{
					ITypedList typedList = (ITypedList) list;
					PropertyDescriptorCollection descriptors = typedList.GetItemProperties(new PropertyDescriptor[0]);
					if ((descriptors != null) && (descriptors.Count != 0))
					{
						PropertyDescriptor descriptor = null;
						if ((dataMember == null) || (dataMember.Length == 0))
						{
							descriptor = descriptors[0];
						}
						else
						{
							// Case-insensitive lookup, so "orders" matches a property named
							// "Orders"; an empty or null dataMember takes the first listed
							// property instead.
							descriptor = descriptors.Find(dataMember, true);
						}
						if (descriptor != null)
						{
							object firstRow = list[0];
							object member = descriptor.GetValue(firstRow);
							if ((member != null) && (member is IEnumerable))
							{
								return (IEnumerable) member;
							}
						}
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
