/*
 * A RadioButtonList that adds only the serialization hooks shared by the KD controls.
 * GetObjectData and the serialization constructor each pass the whole control to KDAuxSerilizer,
 * so what is stored and restored is decided there.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[
    Serializable(),
    ToolboxBitmap(typeof(KDSortedRadioButtonList),"KDSortedRadioButtonList.bmp"),
	]
	public class KDSortedRadioButtonList:RadioButtonList,ISerializable
	{
        /// <summary>
        /// This is the ordinary constructor used for page and designer creation. It adds no setup
        /// beyond the base list.
        /// </summary>
        public KDSortedRadioButtonList()
		{
		}

		/// <summary>
		/// 序列化时构造函数
		/// </summary>
		/// <param name="info"></param>
		/// <param name="c"></param>
		public KDSortedRadioButtonList(SerializationInfo info, StreamingContext c)
		{
			//默认值
			KDAuxSerilizer.Deserilize(this,info,c);
		}

		/// <summary>
		/// 序列化对象
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}
	}
}
