/*
 * Flattens a web control's properties into a SerializationInfo and restores them, storing types
 * that cannot be serialized directly as strings. Serilize stores Style as "key:value;" text, Font
 * as "name:size" and Unit properties under a "Unit_" prefixed name. Deserilize reverses each form
 * by entry name and parses plain strings back into Int32, Boolean or Single where the target
 * property has that type.
 */
using System;
using System.Data;
using System.Security;
using System.Web.UI;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Web.UI.WebControls;
namespace Kingdee.ERP.Web.UI.WebControls
{
	public class KDAuxSerilizer
	{
		public static void Serilize(object component,SerializationInfo info,StreamingContext context)
		{
			// Deserilize finds no property called Version and the name lacks the Unit_ prefix, so
			// this entry is ignored on load.
			info.AddValue("Version","1.1");
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component.GetType());
			props = props.Sort(new string[]{"ID","Items"});//排序，将ID与Item属性放在最前面，以免这两个值未设置引起错误
			foreach(PropertyDescriptor p in props)
			{				
				if(p.DisplayName == "Style")//样式单独处理
				{
					info.AddValue("Style",StyleToString((CssStyleCollection)p.GetValue(component)));
				}
				else if(p.ShouldSerializeValue(component))
				{
					if(p.PropertyType.IsSerializable)	//如果这个属性值是可以序列化的，正常处理
					{
						info.AddValue(p.DisplayName,p.GetValue(component));
					}
					else if(p.DisplayName == "Font")	//字体单独处理
					{
						FontInfo f = (FontInfo)p.GetValue(component);
						// For example Arial at 9pt is stored as "Arial:9pt"; Deserilize splits it
						// at the first colon.
						info.AddValue("Font",f.Name+":"+f.Size.ToString());
					}
					else if(p.PropertyType.Equals(typeof(Unit))) //Unit属性单独处理，必须加前缀表明它是一个Unit属性
					{
						Unit u = (Unit)p.GetValue(component);
						// A 50% width is stored as Unit_Width = "50%"; any other unit type keeps
						// only its number, which Deserilize reads back as pixels.
						info.AddValue("Unit_"+p.DisplayName,u.Value.ToString()+(u.Type==UnitType.Percentage?@"%":""));
					}
				}//其他的则不需要序列化
			}
		}
		/// <summary>
		/// 反序列化对象（实际上不一定要求序列化的属性名称和反序列化的一样，属性名称相同的可重载该方法）
		/// </summary>
		public static void Deserilize(object component,SerializationInfo info,StreamingContext context)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(component.GetType());
			SerializationInfoEnumerator sie = info.GetEnumerator();
			while(sie.MoveNext())
			{
				// Unit entries such as Unit_Width normally match no property here and so fall
				// through to the prefix branch below.
				PropertyDescriptor p = props[sie.Name];
				if(p != null)//如果属性存在不需要序列化(如 Text 对于有些类型则不需要序列化)
				{
					if(sie.Name == "Style")
					{
						StringToStyle((string)sie.Value,((WebControl)component).Style);
					}
					else if(sie.Name == "Font")
					{
						string fontValue = (string)sie.Value;
						int pos = fontValue.IndexOf(":");
						((WebControl)component).Font.Name = fontValue.Substring(0,pos);
						((WebControl)component).Font.Size = FontUnit.Parse(fontValue.Substring(pos+1));
					}
					else if(p.PropertyType.Equals(typeof(System.Int32)) && sie.ObjectType.Equals(typeof(string))) 
					{
						p.SetValue(component,Int32.Parse((string)sie.Value));
					}
					else if(p.PropertyType.Equals(typeof(System.Boolean)) && sie.ObjectType.Equals(typeof(string))) 
					{
						p.SetValue(component,Boolean.Parse((string)sie.Value));
					}
					else if(p.PropertyType.Equals(typeof(System.Single)) && sie.ObjectType.Equals(typeof(string))) 
					{
						p.SetValue(component,Single.Parse((string)sie.Value));
					}
					else
					{
						p.SetValue(component,sie.Value);
					}
				}
				else if(sie.Name.StartsWith("Unit_"))	//处理Unit属性
				{
					// Strips the five-character Unit_ prefix, so "Unit_Width" looks up Width;
					// "50%" becomes a 50 percent unit and "120" a 120-pixel unit.
					p = props[sie.Name.Substring(5)];
					if(p != null)
					{
						string v = (string)sie.Value;
						Unit u = v.EndsWith(@"%")?
							Unit.Percentage(System.Double.Parse(v.Substring(0,v.Length-1))):
							Unit.Pixel(Int32.Parse(v));
						p.SetValue(component,u);
					}
				}
			}

		}

		/// <summary>
		/// 将样式表对象转换为字符串
		/// </summary>
		private static string StyleToString(CssStyleCollection style)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(string key in style.Keys)
			{
				// Each pair ends with a semicolon, for example "color:red;width:5px;", the form
				// StringToStyle splits.
				sb.Append(key+":"+style[key]+";");
			}
			return sb.ToString();			
		}
		private static void StringToStyle(string css,CssStyleCollection csc)
		{
			if(csc!=null && css.Length>0)
			{
				// Empty pieces, such as the one after the trailing semicolon, and pieces without a
				// colon are skipped; only the first colon separates key from value.
				string[] temp_keys = css.Split(";".ToCharArray());
				for(int i=0;i<temp_keys.Length;i++)
				{
					if(temp_keys[i].Length>0)
					{
						int pos = temp_keys[i].IndexOf(@":");
						if(pos!=-1)
							csc.Add(temp_keys[i].Substring(0,pos),temp_keys[i].Substring(pos+1));
					}
				}
			}

		}
	}
}
