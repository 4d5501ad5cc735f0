/*
 * Text box with a fixed default font, a border color kept in a field, and Value and Tag kept in
 * ViewState. Text, Value and Tag are also written as attributes for client script.
 * ColorToRGBString turns the border color into a #RRGGBB string by calling Dec2Hex once per
 * channel.
 */
using System ;
using Microsoft.Win32 ;
using System.Drawing ;
using System.ComponentModel ;
using System.Web ;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Runtime.Serialization;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable,
	ToolboxBitmap(typeof(KDTextBox), "KDTextBox.bmp") ]
	public class KDTextBox : System.Web.UI.WebControls.TextBox, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// This renders as "#7F9DB9": 127 is 7×16+15, 157 is 9×16+13 and 185 is 11×16+9.
		/// </summary>
		private Color __borderColor = Color.FromArgb(127,157,185);
		
		public  KDTextBox()
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
		}

		public KDTextBox(SerializationInfo info,StreamingContext c)
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
            KDAuxSerilizer.Deserilize(this,info,c);
		}

		/// <summary>
		/// The override stores the color in a field, so it is not kept in ViewState.
		/// </summary>
		public override Color BorderColor
		{
			set
			{
				this.__borderColor = value ;
			}
			get
			{
				return this.__borderColor  ;
			}
		}
        
		[Category("Data")]
		public String Value
		{
			get
			{
				if (this.ViewState["Value"] != null)
					return (string) this.ViewState["Value"];
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["Value"] = value;
			}
		}
        
		[Category("Data")]
		public string Tag
		{
			get
			{
				if (this.ViewState["Tag"] != null)
					return (string) this.ViewState["Tag"];
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["Tag"] = value;
			}
		}
		
		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}
		
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);
			// A disabled box gets both classes, "KDTextBox KDTextBox_Disable".
			output.AddAttribute("Class","KDTextBox"+ (this.Enabled ? "" : " KDTextBox_Disable") ); 
			output.AddAttribute("Text" , this.Text) ;
			output.AddAttribute("Value" , this.Value) ;
			output.AddAttribute("Tag" , this.Tag) ;
			output.AddStyleAttribute(HtmlTextWriterStyle.BorderColor , ColorToRGBString(this.BorderColor)) ;

			// Single-line and password boxes get a fixed 19px height; multi-line boxes keep their
			// own.
			if(this.TextMode != TextBoxMode.MultiLine)
				output.AddStyleAttribute(HtmlTextWriterStyle.Height , "19px") ;
		}
		/// <summary>
		/// Returns two uppercase hex digits for 0 to 255, high digit first, so 10 gives "0A" and
		/// 255 gives "FF". Values above 255 give an empty string.
		/// </summary>
		private string Dec2Hex(int ii)
		{
			string resultString = "";
			string itdString = "";
			if (ii > 255)
				return resultString;   

			int temp = ii / 16;
			switch (temp)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					temp = ii / 16;
					itdString = temp.ToString() ;
					break;
				case 10:
					itdString = "A";
					break;
				case 11:
					itdString = "B";
					break;
				case 12:
					itdString = "C";
					break;
				case 13:
					itdString = "D";
					break;
				case 14:
					itdString = "E";
					break;
				case 15:
					itdString = "F";
					break;
			}
			resultString = resultString + itdString;
			
			temp = ii % 16;
			switch (temp)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					temp = ii % 16;
					itdString = temp.ToString();
					break;
				case 10:
					itdString = "A";
					break;
				case 11:
					itdString = "B";
					break;
				case 12:
					itdString = "C";
					break;
				case 13:
					itdString = "D";
					break;
				case 14:
					itdString = "E";
					break;
				case 15:
					itdString = "F";
					break;
			}
			resultString = resultString + itdString;
			return resultString;
		}

		/// <summary>
		/// Each channel is masked and shifted out of ToArgb, so alpha is dropped and every Dec2Hex
		/// input stays within 0 to 255.
		/// </summary>
		private string ColorToRGBString(Color cc)
		{
			return "#"+
				this.Dec2Hex((cc.ToArgb() & 0xff0000) >> 16) + 
				this.Dec2Hex((cc.ToArgb() & 0xff00) >> 8) +
				this.Dec2Hex((cc.ToArgb() & 0xff));
		}
	}
}
