/*
 * Provides a modal editing dialog for toolbar items held as XML in the DataXML field. On the
 * window's first message, the dialog parses DataXML into ListView rows with six sub-items: Text,
 * CommandName, Tip, src, ShowType and Enable, with Enable shown as 是/否. The buttons add, delete
 * and reorder rows, and OK writes the rows back as ToolBarData/ToolBarItem XML into DataXML before
 * closing with DialogResult.OK. DataXML must be set before the window processes its first message.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Xml;
using System.Collections;


namespace Kingdee.ERP.Web.UI.WebControls
{

	public class ToolBarEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public ToolBarEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Only four headers are added, while each row carries six sub-items; ShowType and
			// Enable have no header but are still saved by btnOk_Click.
			lvItems.Columns.Add("标题",150,HorizontalAlignment.Left);
			lvItems.Columns.Add("命令名",100,HorizontalAlignment.Left);
			lvItems.Columns.Add("工具提示",300,HorizontalAlignment.Left);
			lvItems.Columns.Add("图片",200,HorizontalAlignment.Left);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvItems = new System.Windows.Forms.ListView();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDelItem = new System.Windows.Forms.Button();
			this.btnAddItem = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.FullRowSelect = true;
			this.lvItems.HideSelection = false;
			this.lvItems.Location = new System.Drawing.Point(8, 8);
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(640, 264);
			this.lvItems.TabIndex = 0;
			// 
			// btnDown
			// 
			this.btnDown.Location = new System.Drawing.Point(354, 278);
			this.btnDown.Name = "btnDown";
			this.btnDown.TabIndex = 2;
			this.btnDown.Text = "下移(&D)";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.Location = new System.Drawing.Point(272, 278);
			this.btnUp.Name = "btnUp";
			this.btnUp.TabIndex = 3;
			this.btnUp.Text = "上移(&E)";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDelItem
			// 
			this.btnDelItem.Location = new System.Drawing.Point(118, 278);
			this.btnDelItem.Name = "btnDelItem";
			this.btnDelItem.TabIndex = 4;
			this.btnDelItem.Text = "删除(&R)";
			this.btnDelItem.Click += new System.EventHandler(this.btnDelItem_Click);
			// 
			// btnAddItem
			// 
			this.btnAddItem.Location = new System.Drawing.Point(40, 278);
			this.btnAddItem.Name = "btnAddItem";
			this.btnAddItem.TabIndex = 5;
			this.btnAddItem.Text = "添加(&A)";
			this.btnAddItem.Click += new System.EventHandler(this.btnAddItem_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(195, 278);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "确定";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// ToolBarEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 309);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lvItems);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnDelItem);
			this.Controls.Add(this.btnAddItem);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ToolBarEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "工具条编辑器";
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDelItem;
		private System.Windows.Forms.Button btnAddItem;
		private System.Windows.Forms.Button btnOk;

		/// <summary>
		/// Serves as the input before the dialog is shown and holds the result after OK.
		/// </summary>
		public string DataXML;

		private bool _inited=false;

		/// <summary>
		/// Loading is deferred to the first window message, so a DataXML assigned after
		/// construction is still picked up; _inited keeps it to one pass.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if(!_inited)
			{
				XmlDocument doc=new XmlDocument();
				try
				{
					// Parse errors are swallowed, so malformed XML leaves the document empty and the
					// list too.
					doc.LoadXml(DataXML);
				}
				catch{}
				if(doc.DocumentElement!=null)
				foreach( XmlNode node in doc.DocumentElement)
				{
					string txt=(node.Attributes["Text"]!=null)?node.Attributes["Text"].Value:"";
					string cmdName=(node.Attributes["CommandName"]!=null)?node.Attributes["CommandName"].Value:"";
					string Tip=(node.Attributes["Tip"]!=null)?node.Attributes["Tip"].Value:"";
					string img=(node.Attributes["src"]!=null)?node.Attributes["src"].Value:"";
					string ShowType=(node.Attributes["ShowType"]!=null)?node.Attributes["ShowType"].Value:"";
					// A missing Enable defaults to "true"; any value except "false" displays as 是.
					string Enable=_ConvertToYesNo((node.Attributes["Enable"]!=null)?node.Attributes["Enable"].Value:"true");
					// The four values plus the two sub-items added below give indices 0-5, which
					// btnOk_Click reads.
					ListViewItem lvItem=lvItems.Items.Add(new ListViewItem(new string[4]{txt,cmdName,Tip,img}));
					lvItem.SubItems.Add(ShowType);
					lvItem.SubItems.Add(Enable);
				}
				_inited=true;
			}
			base.WndProc (ref m);
		}

		private void btnAddItem_Click(object sender, System.EventArgs e)
		{
			// Six values make sub-items 0-5, as a loaded row has: ShowType is empty and Enable is 是.
			lvItems.Items.Add(new ListViewItem(new string[6]{"NewItem","","","","","是"}));
		}

		/// <summary>
		/// Gathers the indices of selected rows in ascending order, then removes them from the
		/// highest down so that earlier removals don't shift later indices: for selected rows 1 and
		/// 3, row 3 goes first.
		/// </summary>
		private void btnDelItem_Click(object sender, System.EventArgs e)
		{
			int i=0;
			ArrayList list=new ArrayList();
			foreach( ListViewItem item in lvItems.Items )
			{
				if(!item.Selected)
				{
					i++;
					continue;
				}
				list.Add(i);
				i++;
			}
			list.Reverse();
			foreach( int n in list)
			{
				lvItems.Items.RemoveAt(n);
			}
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			// Indices are captured before any move because removing and reinserting rows changes
			// SelectedItems.
			ArrayList list=new ArrayList();
			foreach(ListViewItem item in lvItems.SelectedItems)
			{
				int i=lvItems.Items.IndexOf(item);
				list.Add(i);
			}
			foreach(int i in list)
			{
				// Swaps row i with the one above it; for i=2, the row at 2 is reinserted at 1 and
				// the row at 1 is reinserted at 2, and row 0 stays put.
				if(i>0)
				{
					ListViewItem item1=lvItems.Items[i];
					ListViewItem item2=lvItems.Items[i-1];
					item1.Remove();
					item2.Remove();
					lvItems.Items.Insert(i-1,item1);
					lvItems.Items.Insert(i,item2);
				}
			}
		}

		private void btnDown_Click(object sender, System.EventArgs e)
		{
			ArrayList list=new ArrayList();
			foreach(ListViewItem item in lvItems.SelectedItems)
			{
				int i=lvItems.Items.IndexOf(item);
				list.Add(i);
			}
			// Working from the bottom up, each selected row is swapped with the one below it, and
			// the last row is left in place.
			list.Reverse();
			foreach(int i in list)
			{
				if(i<lvItems.Items.Count-1)
				{
					ListViewItem item1=lvItems.Items[i];
					ListViewItem item2=lvItems.Items[i+1];
					item1.Remove();
					item2.Remove();
					lvItems.Items.Insert(i,item2);
					lvItems.Items.Insert(i+1,item1);
				}
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			XmlDocument doc=new XmlDocument();
			doc.AppendChild(doc.CreateElement("ToolBarData"));
			foreach(ListViewItem item in lvItems.Items)
			{
				XmlNode node=doc.CreateElement("ToolBarItem");
				doc.DocumentElement.AppendChild(node);
				string attValue=item.SubItems[0].Text;
				// An empty sub-item writes no attribute, so reloading restores its default: "" or,
				// for Enable, 是.
				if(attValue.Length>0)
				{
					node.Attributes.Append(doc.CreateAttribute("Text")).Value=attValue;
				}

				attValue=item.SubItems[1].Text;
				if(attValue.Length>0)
				{
					node.Attributes.Append(doc.CreateAttribute("CommandName")).Value=attValue;
				}

				attValue=item.SubItems[2].Text;
				if(attValue.Length>0)
				{
					node.Attributes.Append(doc.CreateAttribute("Tip")).Value=attValue;
				}

				attValue=item.SubItems[3].Text;
				if(attValue.Length>0)
				{
					node.Attributes.Append(doc.CreateAttribute("src")).Value=attValue;
				}

				attValue=item.SubItems[4].Text;
				if(attValue.Length>0)
				{
					node.Attributes.Append(doc.CreateAttribute("ShowType")).Value=attValue;
				}

				attValue=item.SubItems[5].Text;
				if(attValue.Length>0)
				{
					// 是 maps to "true", 否 maps to "false", and anything else maps to "true",
					// mirroring _ConvertToYesNo.
					attValue=_ConvertToTrueFalse(attValue);
					node.Attributes.Append(doc.CreateAttribute("Enable")).Value=attValue;
				}

			}
			DataXML=doc.OuterXml;
			this.DialogResult=DialogResult.OK;
		}

		private string _ConvertToYesNo(string str)
		{
			switch(str)
			{
				case "true":str="是";break;
				case "false":str="否";break;
				default:str="是";break;
			}
			return str;
		}

		private string _ConvertToTrueFalse(string str)
		{
			switch(str)
			{
				case "是":str="true";break;
				case "否":str="false";break;
				default:str="true";break;
			}
			return str;
		}

	}
}
