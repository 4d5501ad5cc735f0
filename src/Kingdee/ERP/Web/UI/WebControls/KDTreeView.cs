/*
 * Renders XML data as a tree of nested HTML tables inside one outer table that the KDTreeview.htc
 * behavior drives, and carries the selected node id across postbacks. Setting DataXML parses it
 * into xmldom, and RenderContents walks that document through the recursive RenderTreeNode. Levels
 * above ExpandLevel are emitted open; deeper levels are emitted hidden, or left out entirely in
 * VirtualMode, where DataUrl is passed to the client instead. OnInit registers for postback so
 * that LoadPostData reads the hidden field written by RenderContents back into __selectedID, which
 * AddAttributesToRender then emits as OriginSelectedID.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ToolboxData("<{0}:KDTreeView runat=server></{0}:KDTreeView>")]
    [Serializable]
    public class KDTreeView : WebControl, System.Web.UI.IPostBackDataHandler,System.Runtime.Serialization.ISerializable
	{

		private string __BehaviorPath="Behaviors/";
		private string __ImagesPath="Images/";
		private string __ItemImagesPath="Images/";
		private string __ColImage="treeview_button_close.gif";
		private string __ExpImage="treeview_button_open.gif";
		private string __selectedID="";
		private string __dataUrl="";
		private bool __HasCheckBox=false;
		private bool __autoCheckSub=false;
		private string __dataxml;
		/// <summary>
		/// Parsed form of __dataxml; null when parsing failed or DataXML was never set, in which
		/// case the tree body renders empty.
		/// </summary>
		private XmlDocument xmldom;

		//是否异步加载
		private bool __dataMode=false;

		/// <summary>
		/// Number of levels rendered open: with 0 the top-level nodes show collapsed, with 1 the
		/// top level is open and its children are collapsed.
		/// </summary>
		private int __ExpandLevel=0;

		public KDTreeView() : base(HtmlTextWriterTag.Table)
		{
			this.Width=166;
			this.Height=200;
		}

		/// <summary>
		/// Sets the same defaults as the parameterless constructor, then hands the info and context
		/// to KDAuxSerilizer.Deserilize, the counterpart of GetObjectData below.
		/// </summary>
		public KDTreeView(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext c):base(HtmlTextWriterTag.Table)
		{
			this.Width=166;
			this.Height=200;

			KDAuxSerilizer.Deserilize(this,info,c);

		}

		[Category("Data"),
		Editor(typeof(TreeViewXmlDataEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DataXML
		{
			get
			{
				return __dataxml;
			}
			set
			{
				__dataxml=value;
				// Any exception while parsing sets xmldom to null, while the getter still returns
				// the raw string.
				try
				{
					xmldom=new XmlDocument();
					xmldom.LoadXml(__dataxml);
				}
				catch{xmldom=null;}
			}
		}


		[DefaultValue(false)]
		[Category("Data")]
		public bool VirtualMode
		{
			get{return __dataMode;}
			set{__dataMode=value;}
		}

		/// <summary>
		/// 加载子节点或叶子节点时发出请求的URL
		/// </summary>
		[Category("Data")]
		public string DataUrl
		{
			get{return __dataUrl;}
			set{__dataUrl=value;}
		}


		[Category("Path"),
		Editor(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		DescriptionAttribute(" HTC文件路径"),
		DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			get{return __BehaviorPath;}
			set{__BehaviorPath=value;}
		}

		[Category("Path"),
		DefaultValue("Images/")]
		public string ImagesPath
		{
			get{
	
				// When a session exists and holds "ImagePath", that value takes precedence over
				// the configured path; ItemImagesPath below reads the same key.
				if(System.Web.HttpContext.Current!=null && System.Web.HttpContext.Current.Session!=null)
				{
					object obj=System.Web.HttpContext.Current.Session["ImagePath"];
					if(obj!=null)
					{
						return (string)obj;
					}
				}

				return __ImagesPath;
			}
			set{__ImagesPath=value;}
		}

		[Category("Path"),
		DefaultValue("Images/")]
		public string ItemImagesPath
		{
			get{

				if(System.Web.HttpContext.Current!=null && System.Web.HttpContext.Current.Session!=null)
				{
					object obj=System.Web.HttpContext.Current.Session["ImagePath"];
					if(obj!=null)
					{
						return (string)obj;
					}
				}

				return __ItemImagesPath;
			}
			set{__ItemImagesPath=value;}
		}

		[Description("节点展开的级次"),
		DefaultValue(0),
		Category("Data")]
		public int ExpandLevel
		{
			get{return __ExpandLevel;}
			set{__ExpandLevel=value;}
		}

		[DefaultValue(false)]
		public bool HasCheckBox
		{
			get{return __HasCheckBox;}
			set{__HasCheckBox=value;}
		}

		[DefaultValue(false)]
		//勾选选中状态下的节点时，是否自动勾选下面的子节点
		public bool AutoCheckSub
		{
			get{return __autoCheckSub;}
			set{__autoCheckSub=value;}
		}

		[DefaultValue("treeview_button_close.gif")]
		public string ColImage
		{
			get{ return __ColImage;}
			set{__ColImage=value;}
		}

		[DefaultValue("treeview_button_open.gif")]
		public string ExpImage
		{
			get{ return __ExpImage;}
			set{__ExpImage=value;}
		}



		#region IPostBackDataHandler
		/// <summary>
		/// Reads the hidden field registered in RenderContents, for example
		/// "__HideSelectedID__Tree1". It returns true only when the field is present and differs
		/// from the stored id, so a stored "" and a posted "12" yields true.
		/// RaisePostDataChangedEvent is empty, so a true result fires no event.
		/// </summary>
		public bool LoadPostData (string postDataKey, NameValueCollection postCollection)
		{
			string str=postCollection["__HideSelectedID__" + this.ClientID];

			if(str!=null && str!=__selectedID)
			{
				__selectedID=str;
				return true;
			}
			return false;

		}

		public void RaisePostDataChangedEvent() 
		{
		
		}
		#endregion IPostBackDataHandler


		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// The hidden field's name is not this control's UniqueID, so without this registration
			// LoadPostData would not be called.
			Page.RegisterRequiresPostBack(this);
		}

		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender (output);

			// Each image attribute is a path plus a file name, for example "Images/" +
			// "treeview_button_open.gif".
			output.AddAttribute("ExpandImage", ImagesPath + ExpImage);
			output.AddAttribute("CollapseImage", ImagesPath + ColImage);
			output.AddAttribute("ItemImagePath", ItemImagesPath);
			output.AddAttribute("HasCheckBox", HasCheckBox.ToString());
			output.AddAttribute("AutoCheckSub", AutoCheckSub.ToString());
			output.AddAttribute("VirtualMode", VirtualMode.ToString());
			output.AddAttribute("DataUrl", DataUrl);
			output.AddAttribute("OriginSelectedID", __selectedID);

			output.AddStyleAttribute("behavior", "url(" + BehaviorPath + "KDTreeview.htc)");
			output.AddAttribute("Class", "KDTreeView");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0px");

		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			// Writes the current selection so the next postback returns it to LoadPostData.
			Page.RegisterHiddenField("__HideSelectedID__"+this.ClientID,__selectedID);

			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.RenderBeginTag(HtmlTextWriterTag.Td);

			output.AddAttribute("Class","KDTreeView_Div");
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			// A root element with no children renders an empty div.
			if(xmldom!=null && xmldom.DocumentElement.HasChildNodes)
			{
				RenderTreeNode(output,xmldom.DocumentElement,0);
			}

			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();

		}


		/// <summary>
		/// Writes one table for parentnode's children. Each child gets a row with an icon cell and
		/// a text cell and, when it has children that are rendered, a second row with an indent
		/// cell and a nested table built by a call at level+1.
		/// </summary>
		private void RenderTreeNode(HtmlTextWriter output, XmlNode parentnode, int level)
		{
			// Recursion stops at ExpandLevel in VirtualMode through the continue below, so this
			// return can only fire on the first call when ExpandLevel is negative.
			if(VirtualMode && level>ExpandLevel)
			{
				return;
			}

			output.AddAttribute("Class","KDTreeView_Item");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0px");

			output.RenderBeginTag(HtmlTextWriterTag.Table);

			foreach(XmlNode node in parentnode.ChildNodes)
			{
				// A node counts as a parent if it has XML children or if its HasChild attribute is
				// "true" in any case, so an empty element can still be marked as expandable.
				bool HasChildNodes=(node.Attributes["HasChild"]!=null &&  node.Attributes["HasChild"].Value.ToLower()=="true") || node.HasChildNodes;
				if(HasChildNodes)
				{
					// AddAttribute applies to the next RenderBeginTag, so HasChild, HasData, Src
					// and Src2 all land on the node's tr opened below.
					output.AddAttribute("HasChild","true");
					// HasData marks children present in the markup: this always holds outside
					// VirtualMode, but in VirtualMode only above ExpandLevel. With ExpandLevel 1,
					// a level-0 parent gets it and a level-1 parent does not.
					if((VirtualMode && level<ExpandLevel) || !VirtualMode)
					{
						output.AddAttribute("HasData","true");
						//设置属性HasData的值为true
					}
				}

				if(node.Attributes["Src"]!=null)
				{
					output.AddAttribute("Src",node.Attributes["Src"].Value);
				}

				if(node.Attributes["Src2"]!=null)
				{
					output.AddAttribute("Src2",node.Attributes["Src2"].Value);
				}
				
				//开始渲染一个节点，这个节点分为2个td: 第一个显示节点图标，第二个显示节点文本,图标可以有，也可以没有
				output.RenderBeginTag(HtmlTextWriterTag.Tr);

				output.AddAttribute("Class","KDTreeView_Item_Icon");
				output.RenderBeginTag(HtmlTextWriterTag.Td);

				//设置节点展开。合拢图标
				if(HasChildNodes)
				{

					// Collapsed parents use Src from ItemImagesPath or fall back to ColImage;
					// expanded parents use Src2 or ExpImage; leaves try Src, then Src2, then
					// ExpImage.
					if(level>=ExpandLevel)
					{
						
						if(node.Attributes["Src"]!=null)
						{
							output.AddAttribute("src",ItemImagesPath + node.Attributes["Src"].Value);
						}
						else
						{
							output.AddAttribute("src",ImagesPath + ColImage);
						}
					}
					else
					{
						if(node.Attributes["Src2"]!=null)
						{
							output.AddAttribute("src",ItemImagesPath + node.Attributes["Src2"].Value);
						}
						else
						{
							output.AddAttribute("src",ImagesPath + ExpImage);
						}
					}
				}
				else
				{
					if(node.Attributes["Src"]!=null)
					{
						output.AddAttribute("src",ItemImagesPath + node.Attributes["Src"].Value);
					}
					else if(node.Attributes["Src2"]!=null)
					{
						output.AddAttribute("src",ItemImagesPath + node.Attributes["Src2"].Value);
					}
					else
					{
						output.AddAttribute("src",ImagesPath + ExpImage);
					}
				}

				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();

				output.RenderEndTag();

				//开始渲染节点文本.第二个td
                output.AddAttribute("nowrap", "true");
				output.RenderBeginTag(HtmlTextWriterTag.Td);

				//设置节点属性
				if(node.Attributes["ID"] != null)
				{
					output.AddAttribute("CID",node.Attributes["ID"].Value);
				}

				if(node.Attributes["Tag"]!=null)
				{
					output.AddAttribute("Tag",node.Attributes["Tag"].Value);
				}

				if(node.Attributes["Src"]!=null)
				{
					output.AddAttribute("Src",node.Attributes["Src"].Value);
				}

				if(node.Attributes["Src2"]!=null)
				{
					output.AddAttribute("Src2",node.Attributes["Src2"].Value);
				}
				
				//设置文本
				output.AddAttribute("Class","KDTreeView_Item_Text");
				// Level is 1-based: nodes rendered at level 0 get "1".
				output.AddAttribute("Level",(level+1).ToString());
				output.AddAttribute("title",node.Attributes["Text"].Value);
				output.RenderBeginTag(HtmlTextWriterTag.Label);

				//设置节点中的checkbox复选框
				if(HasCheckBox)
				{
					output.AddAttribute(HtmlTextWriterAttribute.Type,"checkbox");
					output.AddAttribute("hideFocus","true");
					if(node.Attributes["Checked"]!=null && node.Attributes["Checked"].Value.ToLower()=="true")
					{
						output.AddAttribute("checked","true");
					}
					// The checkbox sits inside the label, ahead of the text.
					output.RenderBeginTag(HtmlTextWriterTag.Input);
					output.RenderEndTag();
				}
				
				//文本区
				output.WriteEncodedText(node.Attributes["Text"].Value);

				//结束节点中文本区
				output.RenderEndTag();
				//结束渲染节点中的td
				output.RenderEndTag();

				//结束表示一个节点的tr
				output.RenderEndTag();



				//开始渲染子节点
				if(HasChildNodes)
				{
					//是否是折叠状态
					if(level>=ExpandLevel)
					{
						//如果是虚拟数据模式，就不要递归了
						if(VirtualMode)
						{
							continue;
						}
						//否则，就隐藏掉
						output.AddStyleAttribute("display","none");
					}

					//开始渲染一个子节点层，由2个td组成，第一个是空白单元格模拟缩进,起到控制缩进层级的作用
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					output.AddAttribute("Class","KDTreeView_Item_Sub_Indent");
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					output.RenderEndTag();

					output.AddAttribute("Class","KDTreeView_Item_Sub");
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					RenderTreeNode(output,node,level+1);
					output.RenderEndTag();

					//子节点层渲染完毕
					output.RenderEndTag();
				}

			}

			// Closes the table opened at the top of this call.
			output.RenderEndTag();

		}
	}
}
