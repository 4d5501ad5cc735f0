/*
 * Holds a ledger's print setup in plain fields and turns it into one KDPRINT XML fragment.
 * RenderPrint writes a PRINTER element with the orientation and the four margins, then one HEADER
 * and one FOOTER section built by Section. The owning ledger picks this control out of its
 * children and embeds that fragment. Because Render is empty, the control adds nothing to the
 * page.
 */
using System.ComponentModel;
using System.Security;
using System.Web.UI;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// Print setup of a KDLedger, given as its child: the ledger puts RenderPrint() into its format
	/// in place of the default KDPRINT. It renders nothing itself.
	/// </summary>
	public class KDPrintSetting : Control
	{
		private string __orientation = "portrait";
		private int __marginLeft = 191;
		private int __marginRight = 191;
		private int __marginTop = 191;
		private int __marginBottom = 191;
		private int __headerHeight = 100;
		private string __headerType = "";
		private string __headerContent = "";
		private int __footerHeight = 100;
		private string __footerType = "";
		private string __footerContent = "";

		/// <summary>portrait or landscape</summary>
		[DefaultValue("portrait")]
		public string Orientation
		{
			get { return __orientation; }
			set { __orientation = value; }
		}

		[DefaultValue(191)]
		public int MarginLeft
		{
			get { return __marginLeft; }
			set { __marginLeft = value; }
		}

		[DefaultValue(191)]
		public int MarginRight
		{
			get { return __marginRight; }
			set { __marginRight = value; }
		}

		[DefaultValue(191)]
		public int MarginTop
		{
			get { return __marginTop; }
			set { __marginTop = value; }
		}

		[DefaultValue(191)]
		public int MarginBottom
		{
			get { return __marginBottom; }
			set { __marginBottom = value; }
		}

		[DefaultValue(100)]
		public int HeaderHeight
		{
			get { return __headerHeight; }
			set { __headerHeight = value; }
		}

		[DefaultValue("")]
		public string HeaderType
		{
			get { return __headerType; }
			set { __headerType = value; }
		}

		[DefaultValue("")]
		public string HeaderContent
		{
			get { return __headerContent; }
			set { __headerContent = value; }
		}

		[DefaultValue(100)]
		public int FooterHeight
		{
			get { return __footerHeight; }
			set { __footerHeight = value; }
		}

		[DefaultValue("")]
		public string FooterType
		{
			get { return __footerType; }
			set { __footerType = value; }
		}

		[DefaultValue("")]
		public string FooterContent
		{
			get { return __footerContent; }
			set { __footerContent = value; }
		}

		/// <summary>
		/// One KDPRINT element of the shape of the ledger's default print setup.
		/// </summary>
		public string RenderPrint()
		{
			// Orientation is escaped because it sits inside a single-quoted attribute, so a quote
			// in it cannot end the attribute early. The margins are ints and need no escaping.
			return "<KDPRINT version='1.1'><PRINTER orientation='" + SecurityElement.Escape(Orientation) +
				"' marginLeft='" + MarginLeft + "' marginRight='" + MarginRight + "' marginTop='" + MarginTop +
				"' marginBottom='" + MarginBottom + "'/>" +
				Section("HEADER", HeaderHeight, HeaderType, HeaderContent) +
				Section("FOOTER", FooterHeight, FooterType, FooterContent) + "</KDPRINT>";
		}

		/// <summary>
		/// Type becomes an escaped attribute and content a CDATA body. A null content gives an
		/// empty CDATA.
		/// </summary>
		private static string Section(string tag, int height, string type, string content)
		{
			// Content may itself hold "]]>", which would close the CDATA early, so each one is
			// split across two CDATA blocks. For example, "a]]>b" is written as
			// "a]]]]><![CDATA[>b", which an XML parser reads back as "a]]>b".
			return "<" + tag + " height='" + height + "' type='" + SecurityElement.Escape(type) + "'><![CDATA[" +
				(content ?? "").Replace("]]>", "]]]]><![CDATA[>") + "]]></" + tag + ">";
		}

		/// <summary>
		/// Left empty so that the page output gets nothing from this control or its children; only
		/// RenderPrint's string is used.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
		}
	}
}
