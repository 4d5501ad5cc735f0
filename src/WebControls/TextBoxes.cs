/*
 * Three text box controls that add client-side JavaScript to the input they render. In pre-render,
 * the numeric and string boxes build a validation function and register it on the page under a
 * fixed key, so it is emitted once however many boxes share it. When attributes are written, each
 * adds an onblur call to that function, which alerts and clears the box on bad input. The
 * select-all box only selects its text on focus.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace WebControls
{
	[
	ToolboxData("<{0}:TxtNumber runat=server></{0}:TxtNumber>"),
	DefaultProperty("Text")
	]
	public class TxtNumber : System.Web.UI.WebControls.TextBox
	{
		/// <summary>
		/// Decimal places the decimal check requires; it starts at 1.
		/// </summary>
		private int m_intDigit = 1;
		private bool m_IsDecimal;
		private string m_strMessageText = "输入非法字符！";

		private string SCRIPT_NUMBER;
		private	string SCRIPT_HOOK;
		private string SCRIPT_VALUE;

		[
		Description("是否判断小数位")
		]
		public bool IsDecimal
		{
			get { return m_IsDecimal; }
			set { m_IsDecimal = value; }
		}

		[
		Description("判断小数位长度")
		]
		public int DecimalDigit
		{
			get { return m_intDigit; }
			set 
			{
				// Values of 1 or less are ignored and the last accepted value stays, so setting 0
				// leaves 1 and setting 3 gives 3.
				if (value > 1)
				m_intDigit = value; 
			}
		}

		[
		Description("错误提示信息")
		]
		public string MessageText
		{
			get { return m_strMessageText; }
			set 
			{
				// An empty value is ignored and the old message stays; a null value throws when
				// its Length is read.
				if (value.Length > 0)
					m_strMessageText = value; 
			}
		}

		/// <summary>
		/// 呈现客户端脚本
		/// </summary>
		private void RenderJavaScript()
		{
			// Decimal and integer modes use different keys, so one page can register both
			// functions.
			if (m_IsDecimal)
			{
				SCRIPT_NUMBER = "{LORVOTIX-TxtNumber1}";
				SCRIPT_HOOK = "CheckDNumber(this," + m_intDigit + ",'" + m_strMessageText + "');";
				// With 2 digits the pattern needs exactly two decimals, so 3.14 passes while 3.1
				// and 03.14 fail.
				SCRIPT_VALUE = "<script language='JavaScript'> function CheckDNumber(obj,obj2,MessText){var temp  = obj.value;var re = new RegExp('\\^[0-9]+\\\\.[0-9]{'+obj2+'}$');var res = new RegExp('^[0][0-9]+\\\\.[0-9]{'+obj2+'}$');if (temp.length > 0){if(!(re.test(temp)) || (res.test(temp))){alert(MessText);obj.value='';obj.select();}}}</script>";
			}
			else
			{
				SCRIPT_NUMBER = "{LORVOTIX-TxtNumber2}";
				SCRIPT_HOOK = "CheckNumber(this,'" + m_strMessageText + "');";
				// Digits only, with no leading zero before more digits, so 0 and 12 pass but 012
				// fails.
				SCRIPT_VALUE = "<script language='JavaScript'> function CheckNumber(obj,MessText){var temp  = obj.value;if (temp.length > 0){if((/^\\d+$/.test(temp)) == false ||(/^[0]\\d+$/.test(temp))){alert(MessText);obj.value='';obj.select();}}}</script>";
			}

			if (!this.Page.IsClientScriptBlockRegistered(SCRIPT_NUMBER))
				this.Page.RegisterClientScriptBlock(SCRIPT_NUMBER , SCRIPT_VALUE);
		}

		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			// SCRIPT_HOOK is set in OnPreRender, which runs before attributes are rendered.
			writer.AddAttribute("OnBlur", SCRIPT_HOOK);
			// Replaces the Enter key code with the Tab key code.
			writer.AddAttribute("onkeydown","if(event.keyCode==13){event.keyCode=9}");
			base.AddAttributesToRender( writer );
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);

			RenderJavaScript();
		}
	}

	[
	ToolboxData(
		"<{0}:TxtSelectAll runat=server></{0}:TxtSelectAll>"),
	DefaultProperty("Text")
	]
	public class TxtSelectAll: TextBox
	{
		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddAttribute("onfocus","this.select();");
			base.AddAttributesToRender( writer );
		}
	}

	[
	ToolboxData("<{0}:TxtString runat=server></{0}:TxtString>"),
	DefaultProperty("Text")
	]
	public class TxtString : System.Web.UI.WebControls.TextBox
	{
		private const string SCRIPT_NUMBER = "{LORVOTIX-TxtString}";
		private const string SCRIPT_HOOK = "CheckString(this)";
		private string SCRIPT_VALUE;
		private string m_strMessageText = "输入非法字符！";

		[
		Description("错误提示信息")
		]
		public string MessageText
		{
			get { return m_strMessageText; }
			set 
			{
				// Empty values are ignored, and a null value throws.
				if (value.Length > 0)
					m_strMessageText = value; 
			}
		}

		private void RenderJavaScript()
		{
			if (!this.Page.IsClientScriptBlockRegistered(SCRIPT_NUMBER))
			{
				// The message is built into the shared function, so the box that registers first
				// supplies it. The check rejects any digit or whitespace, so abc passes while a1
				// and a b fail.
				SCRIPT_VALUE = "<script langauge='javascript'> function CheckString(obj){var temp  = obj.value;if(temp.length > 0){if( /^\\D+$/.test(temp) == false || /^\\D*\\s+\\D*$/.test(temp)){alert('" + m_strMessageText + "');obj.value='';obj.select();}}}</script>";
				this.Page.RegisterClientScriptBlock(SCRIPT_NUMBER , SCRIPT_VALUE);
			}
		}

		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			base.AddAttributesToRender( writer );
			writer.AddAttribute("OnBlur", SCRIPT_HOOK);
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);

			RenderJavaScript();
		}
	}
}
