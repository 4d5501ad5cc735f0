/*
 * Text box whose Text setter normalizes input on assignment. In integer mode it formats strings
 * that parse as integers. Otherwise it formats strings that parse as decimals, or trims trailing
 * zeros. Render adds the mask type, the stored text and the KDFloatMask.htc behavior before the
 * base text box renders. Type and BehaviorPath are kept in ViewState, while the text, format and
 * trim flag live in fields.
 */
using System ;
using System.Drawing ;
using System.ComponentModel ;
using System.Web ;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Runtime.Serialization;

using Kingdee.ERP.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable,
	ToolboxBitmap(typeof(KDFloatMask), "KDFloatMask.bmp") ]
	public class KDFloatMask : KDTextBox,ISerializable
	{
		private string __text		= "" ;
		private bool   __autoTrim   = true;
		private string __textFormat = "";
		
		
		public KDFloatMask()
		{

		}

		public KDFloatMask(SerializationInfo info,StreamingContext c)
		{
			KDAuxSerilizer.Deserilize(this,info,c);
		}

		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}

		protected override void Render(HtmlTextWriter writer)
		{	
			writer.AddAttribute("MaskType"  , this.Type.ToString());
			writer.AddAttribute("value"     , this.Text);
			writer.AddStyleAttribute("behavior" , "url(" + this.BehaviorPath +"KDFloatMask.htc)");
			base.Render(writer);
		}

		/// <summary>
		/// The setter reads Type, TextFormat and AutoTrim at the moment of assignment, so set those
		/// before Text. Changing them later does not reformat text that is already stored. A null
		/// value is stored as an empty string.
		/// </summary>
		public override string Text
		{
			set
			{				
				if(value == null)
				{
					this.__text = "";
					return;
				}

				// Integer mode formats only an integer string; one that is not, such as "1.5" or "",
				// is kept as given.
				int integer;
				decimal number;
				if(this.Type == FloatMaskType.IntegerControlInput)
				{
					// With TextFormat "D5", "42" becomes "00042".
					if(this.TextFormat.Length > 0)
						this.__text = int.TryParse(value, out integer) ? integer.ToString(this.TextFormat) : value;
					else
						this.__text = value;

					return;
				}

				if(this.TextFormat.Length > 0)
				{
					// With a format, text that is not a number, an empty string included, is kept
					// as given.
					this.__text = decimal.TryParse(value, out number) ? number.ToString(this.TextFormat) : value;
				}
				else if(this.AutoTrim && value.IndexOf(".") > 0)
				{
					// Trimming runs only when the dot is past the first character. "12.500"
					// becomes "12.5", and "12.000" becomes "12." and then "12.0". Text without a
					// dot, such as "100", keeps its zeros.
					this.__text = value.TrimEnd("0".ToCharArray());
					if(this.__text.EndsWith("."))	
						this.__text += "0" ;
				}
				else
				{
					this.__text = value ;
				}	
			}
			get
			{
				return this.__text;
			}
		}

		public string TextFormat
		{
			set
			{
				this.__textFormat = value;
			}
			get
			{
				return this.__textFormat;
			}
		}

		[DefaultValue(true)]
		public bool AutoTrim
		{
			set
			{
				this.__autoTrim = value;
			}
			get
			{
				return this.__autoTrim;
			}
		}

		/// <summary>
		/// With no entry in ViewState the type reads as FloateControlInput.
		/// </summary>
		[DefaultValue(FloatMaskType.FloateControlInput)]
		public FloatMaskType Type
		{
			get
			{
				object o = ViewState["MaskType"];
				if(o != null)
					return (FloatMaskType)o;
				else
					return FloatMaskType.FloateControlInput;

			}
			set
			{					
				ViewState["MaskType"] = value ;
			}
		}

		[DefaultValue("Behaviors/"),
		Category("Path")]
		public string BehaviorPath
		{
			get
			{
				object o = ViewState["BehaviorPath"];
				if(o != null)
					return (string)o;
				else
					return "Behaviors/";
			}
			set
			{					
				ViewState["BehaviorPath"] = value ;
			}
		}

	}
}
