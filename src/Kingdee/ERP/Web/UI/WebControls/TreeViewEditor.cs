/*
 * Edits a tree of menu items as XML in a modal dialog. Each TreeNode keeps its item's attributes
 * in Tag as the markup of one childless element, so the tree itself holds the data. Loading, from
 * a file or from DataXML on form load, turns element children into nodes. Selecting a node parses
 * its Tag into the text boxes, and the add and update buttons turn the boxes back into a MenuItem
 * string. Saving walks the tree to rebuild a ToolBarData document, which is written to a file or,
 * on OK, returned through DataXML.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;


namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// Callers set DataXML before showing the form and read it back after it closes with OK.
	/// </summary>
	public class TreeViewEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// __FileName stays null until a file is opened or saved, and while it is null Save behaves
		/// as Save As. __DataXML carries markup in and out of the dialog.
		/// </summary>
		private string __FileName, __DataXML;
		private System.Windows.Forms.SaveFileDialog dlgSave;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnSaveAs;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.OpenFileDialog dlgOpen;
		private System.Windows.Forms.Button btnUpdata;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAddChild;
		private System.Windows.Forms.Button btnAddRoot;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TreeView tvTreeView;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSrc;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTag;
		private System.Windows.Forms.CheckBox ckboxChild;
		private System.Windows.Forms.TextBox txtSrc2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox ckboxCheck;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TreeViewEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
		private void InitializeComponent() {
			this.dlgSave = new System.Windows.Forms.SaveFileDialog();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnSaveAs = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnOpen = new System.Windows.Forms.Button();
			this.tvTreeView = new System.Windows.Forms.TreeView();
			this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.btnUpdata = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAddChild = new System.Windows.Forms.Button();
			this.btnAddRoot = new System.Windows.Forms.Button();
			this.txtID = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtSrc2 = new System.Windows.Forms.TextBox();
			this.ckboxChild = new System.Windows.Forms.CheckBox();
			this.txtTag = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtSrc = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ckboxCheck = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// dlgSave
			//
			this.dlgSave.DereferenceLinks = false;
			//
			// btnSave
			//
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(88, 288);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(64, 23);
			this.btnSave.TabIndex = 13;
			this.btnSave.Text = "保存(&S)";
			this.btnSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			//
			// btnSaveAs
			//
			this.btnSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSaveAs.Location = new System.Drawing.Point(160, 288);
			this.btnSaveAs.Name = "btnSaveAs";
			this.btnSaveAs.Size = new System.Drawing.Size(88, 23);
			this.btnSaveAs.TabIndex = 14;
			this.btnSaveAs.Text = "另存为(&A)...";
			this.btnSaveAs.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(424, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			// btnOk
			//
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOk.Location = new System.Drawing.Point(352, 288);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(64, 23);
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "确定(&K)";
			this.btnOk.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			//
			// btnOpen
			//
			this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOpen.Location = new System.Drawing.Point(8, 288);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.TabIndex = 10;
			this.btnOpen.Text = "打开(&O)...";
			this.btnOpen.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			//
			// tvTreeView
			//
			this.tvTreeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tvTreeView.HideSelection = false;
			this.tvTreeView.ImageIndex = -1;
			this.tvTreeView.Location = new System.Drawing.Point(8, 8);
			this.tvTreeView.Name = "tvTreeView";
			this.tvTreeView.SelectedImageIndex = -1;
			this.tvTreeView.Size = new System.Drawing.Size(239, 272);
			this.tvTreeView.TabIndex = 8;
			this.tvTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTreeView_AfterSelect);
			//
			// dlgOpen
			//
			this.dlgOpen.Filter = "XML 文件|*.xml";
			//
			// btnUpdata
			//
			this.btnUpdata.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnUpdata.Location = new System.Drawing.Point(160, 192);
			this.btnUpdata.Name = "btnUpdata";
			this.btnUpdata.Size = new System.Drawing.Size(64, 23);
			this.btnUpdata.TabIndex = 13;
			this.btnUpdata.Text = "更新(&U)";
			this.btnUpdata.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnUpdata.Click += new System.EventHandler(this.btnUpdata_Click);
			//
			// btnDelete
			//
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(160, 232);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(64, 23);
			this.btnDelete.TabIndex = 12;
			this.btnDelete.Text = "Delete";
			this.btnDelete.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			//
			// btnAddChild
			//
			this.btnAddChild.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddChild.Location = new System.Drawing.Point(80, 232);
			this.btnAddChild.Name = "btnAddChild";
			this.btnAddChild.Size = new System.Drawing.Size(72, 23);
			this.btnAddChild.TabIndex = 11;
			this.btnAddChild.Text = "Add Child";
			this.btnAddChild.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnAddChild.Click += new System.EventHandler(this.btnAddChild_Click);
			//
			// btnAddRoot
			//
			this.btnAddRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddRoot.Location = new System.Drawing.Point(8, 232);
			this.btnAddRoot.Name = "btnAddRoot";
			this.btnAddRoot.Size = new System.Drawing.Size(64, 23);
			this.btnAddRoot.TabIndex = 10;
			this.btnAddRoot.Text = "Add Root";
			this.btnAddRoot.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnAddRoot.Click += new System.EventHandler(this.btnAddRoot_Click);
			//
			// txtID
			//
			this.txtID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtID.Location = new System.Drawing.Point(56, 48);
			this.txtID.Name = "txtID";
			this.txtID.Size = new System.Drawing.Size(168, 21);
			this.txtID.TabIndex = 5;
			this.txtID.Text = "";
			this.txtID.WordWrap = false;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 14);
			this.label2.TabIndex = 4;
			this.label2.Text = "ID：";
			//
			// txtText
			//
			this.txtText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtText.Location = new System.Drawing.Point(56, 17);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(168, 21);
			this.txtText.TabIndex = 3;
			this.txtText.Text = "";
			this.txtText.WordWrap = false;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 14);
			this.label1.TabIndex = 2;
			this.label1.Text = "Text：";
			//
			// groupBox1
			//
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ckboxCheck,
																					this.label5,
																					this.txtSrc2,
																					this.ckboxChild,
																					this.txtTag,
																					this.label4,
																					this.txtSrc,
																					this.label3,
																					this.btnUpdata,
																					this.btnDelete,
																					this.btnAddChild,
																					this.btnAddRoot,
																					this.txtID,
																					this.label2,
																					this.txtText,
																					this.label1});
			this.groupBox1.Location = new System.Drawing.Point(256, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(232, 272);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "节点属性(&T)";
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 115);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(42, 14);
			this.label5.TabIndex = 20;
			this.label5.Text = "Src2：";
			//
			// txtSrc2
			//
			this.txtSrc2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSrc2.Location = new System.Drawing.Point(56, 111);
			this.txtSrc2.Name = "txtSrc2";
			this.txtSrc2.Size = new System.Drawing.Size(168, 21);
			this.txtSrc2.TabIndex = 19;
			this.txtSrc2.Text = "";
			//
			// ckboxChild
			//
			this.ckboxChild.Location = new System.Drawing.Point(24, 177);
			this.ckboxChild.Name = "ckboxChild";
			this.ckboxChild.Size = new System.Drawing.Size(104, 16);
			this.ckboxChild.TabIndex = 18;
			this.ckboxChild.Text = "Has Children";
			//
			// txtTag
			//
			this.txtTag.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtTag.Location = new System.Drawing.Point(56, 142);
			this.txtTag.Name = "txtTag";
			this.txtTag.Size = new System.Drawing.Size(168, 21);
			this.txtTag.TabIndex = 17;
			this.txtTag.Text = "";
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 145);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 14);
			this.label4.TabIndex = 16;
			this.label4.Text = "Tag：";
			//
			// txtSrc
			//
			this.txtSrc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtSrc.Location = new System.Drawing.Point(56, 80);
			this.txtSrc.Name = "txtSrc";
			this.txtSrc.Size = new System.Drawing.Size(168, 21);
			this.txtSrc.TabIndex = 15;
			this.txtSrc.Text = "";
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 83);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(35, 14);
			this.label3.TabIndex = 14;
			this.label3.Text = "Src：";
			//
			// ckboxCheck
			//
			this.ckboxCheck.Location = new System.Drawing.Point(24, 200);
			this.ckboxCheck.Name = "ckboxCheck";
			this.ckboxCheck.TabIndex = 21;
			this.ckboxCheck.Text = "Checked";
			//
			// TreeViewEditor
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(496, 317);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.btnOpen,
																		  this.tvTreeView,
																		  this.groupBox1,
																		  this.btnSave,
																		  this.btnSaveAs});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TreeViewEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "树型控件生成器";
			this.Load += new System.EventHandler(this.TreeViewEditor_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Read once on Load to fill the tree when not null, and replaced on OK with the markup of
		/// the current tree.
		/// </summary>
		public string DataXML
		{
			set{__DataXML = value;}
			get{return __DataXML;}
		}

		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			if(dlgOpen.ShowDialog() == DialogResult.OK)
			{
				XmlDocument xmlDom = new XmlDocument();
				// With no resolver, DTDs or external references named in the file are not fetched
				// while loading.
				xmlDom.XmlResolver = null;
				// A file that cannot be read or parsed is ignored: the tree and the file name stay.
				try
				{
					xmlDom.Load(dlgOpen.FileName);
				}
				catch
				{
					xmlDom = null;
				}
				if(xmlDom != null)
				{
					// The file name is taken and the tree cleared only after the file has parsed.
					__FileName = dlgOpen.FileName;
					tvTreeView.Nodes.Clear();
					OpenData(xmlDom);
				}
			}
		}
		/// <summary>
		/// 打开数据
		/// </summary>
		/// <param name="xmlDom"></param>
		private void OpenData(XmlDocument xmlDom)
		{
			// Only the document element's child elements become root nodes. Its own name and
			// attributes are dropped, and the nodes are appended to whatever the tree already
			// holds.
			foreach(XmlNode tmp in xmlDom.DocumentElement.ChildNodes)
			{
				// Comments and text between the menu elements have no attributes and no node.
				if(tmp.NodeType != XmlNodeType.Element) continue;

				TreeNode tmpNode = new TreeNode();
				if(tmp.Attributes["Text"] != null)
				{
					tmpNode.Text = tmp.Attributes["Text"].Value ;
				}
				else
				{
					tmpNode.Text = string.Empty;
				}
				// A shallow clone keeps the element's name and attributes but not its children.
				// For example, <MenuItem ID="a" Text="File"><MenuItem ID="b"/></MenuItem> gives
				// the Tag <MenuItem ID="a" Text="File" />, and b becomes a node of its own.
				tmpNode.Tag	= tmp.CloneNode(false).OuterXml;
				tvTreeView.Nodes.Add(tmpNode);
				// HasChildNodes is also true for text-only content; in that case the recursion
				// skips the non-elements and adds nothing.
				if(tmp.HasChildNodes)
				{
					AddSubNode(tmp,tmpNode);
				}		
			}
		}

		/// <summary>
		/// Does for one level below treenode what OpenData does for the top level, recursing as
		/// deep as the XML nests.
		/// </summary>
		private void AddSubNode(XmlNode xmlnode, TreeNode treenode)
		{
			foreach(XmlNode tmp in xmlnode.ChildNodes)
			{
				if(tmp.NodeType != XmlNodeType.Element) continue;

				TreeNode tmpNode = new TreeNode();
				if(tmp.Attributes["Text"] != null)
				{
					tmpNode.Text = tmp.Attributes["Text"].Value;
				}
				else
				{
					tmpNode.Text = string.Empty;
				}
				tmpNode.Tag	= tmp.CloneNode(false).OuterXml;
				treenode.Nodes.Add(tmpNode);
				if(tmp.HasChildNodes)
				{
					AddSubNode(tmp,tmpNode);
				}
			}
		}

		private void tvTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			txtText.Text = tvTreeView.SelectedNode.Text;
			XmlDocument xmlDom = new XmlDocument();
			xmlDom.LoadXml(tvTreeView.SelectedNode.Tag.ToString());
			txtID.Text = (xmlDom.DocumentElement.Attributes["ID"] != null ? xmlDom.DocumentElement.Attributes["ID"].Value : string.Empty);
			txtSrc.Text = (xmlDom.DocumentElement.Attributes["Src"] != null ? xmlDom.DocumentElement.Attributes["Src"].Value : string.Empty);
			txtSrc2.Text = (xmlDom.DocumentElement.Attributes["Src2"] != null ? xmlDom.DocumentElement.Attributes["Src2"].Value : string.Empty);
			txtTag.Text = (xmlDom.DocumentElement.Attributes["Tag"] != null ? xmlDom.DocumentElement.Attributes["Tag"].Value : string.Empty);
            // Only the value "true", in any case, ticks the box; a missing or other value leaves
            // it clear.
            this.ckboxCheck.Checked = (xmlDom.DocumentElement.Attributes["Checked"] != null? xmlDom.DocumentElement.Attributes["Checked"].Value.ToLower()=="true":false);

			// A node that has child nodes always saves HasChild as True if its Tag has that
			// attribute, so here the box is forced on and locked. A leaf shows its stored flag and
			// can still be edited.
			if(tvTreeView.SelectedNode.Nodes.Count > 0)
			{
				ckboxChild.Checked = true;
				ckboxChild.Enabled = false;
			}
				
			else
			{
				ckboxChild.Checked = (xmlDom.DocumentElement.Attributes["HasChild"] != null? (xmlDom.DocumentElement.Attributes["HasChild"].Value.ToLower()=="true"):false);
				ckboxChild.Enabled = true;
			}	
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// With no file yet, Save As asks for a name and clicks Save again, which then has one.
			// If that dialog is cancelled, nothing is written.
			if(__FileName == null)
			{				
				btnSaveAs.PerformClick();	
				return;
			}
			
			XmlDocument xmlDom = GetSaveDom();
			xmlDom.Save(__FileName);
		}
		/// <summary>
		/// 保存数据
		/// </summary>
		private XmlDocument GetSaveDom()
		{
			XmlDocument xmlDom = new XmlDocument();
			// The root is always named ToolBarData, whatever the loaded document element was
			// called.
			xmlDom.LoadXml("<ToolBarData />");
			SaveSubNode(xmlDom.DocumentElement,tvTreeView.Nodes);
			return xmlDom;
		}

		/// <summary>
		/// Every node is written as a MenuItem element, whatever its Tag element was named, with
		/// its attributes copied in Tag order and its children nested depth-first.
		/// </summary>
		private void SaveSubNode(XmlNode pNode,TreeNodeCollection trnodes)
		{
			foreach(TreeNode tmpTreeNode in trnodes)
			{
				XmlDocument xmlDom = new XmlDocument();
				xmlDom.LoadXml(tmpTreeNode.Tag.ToString());
				// The element is created by the target document, because nodes from the Tag's own
				// document cannot be appended there.
				XmlNode tmpXmlNode = pNode.OwnerDocument.CreateElement("MenuItem");

				foreach(XmlAttribute tmpAttr in xmlDom.DocumentElement.Attributes )
				{
					XmlAttribute attr = pNode.OwnerDocument.CreateAttribute(tmpAttr.Name);
					// For example, a Tag with HasChild="False" on a node with two children is
					// written as HasChild="True". A Tag without the attribute gets none added.
					if(tmpAttr.Name == "HasChild"&&tmpTreeNode.Nodes.Count>0)
					{
						attr.Value = "True";
					}
					else
					{
						attr.Value = tmpAttr.Value;
					}
					tmpXmlNode.Attributes.Append(attr);
				}
				if(tmpTreeNode.Nodes.Count > 0)
				{
					SaveSubNode(tmpXmlNode,tmpTreeNode.Nodes);
				}
				pNode.AppendChild(tmpXmlNode);	
			}
		}

		private void btnSaveAs_Click(object sender, System.EventArgs e)
		{
			// Only XML files are offered, and the chosen name becomes the current file before Save
			// runs.
			dlgSave.Filter = "XML 文件|*.xml";
			if(dlgSave.ShowDialog() == DialogResult.OK)
			{
				__FileName = dlgSave.FileName;
				btnSave.PerformClick();
			}
		}

		private void btnUpdata_Click(object sender, System.EventArgs e)
		{
			if(tvTreeView.SelectedNode == null)
			{
				MessageBox.Show("请选择节点","提示");
				return;
			}
			
			if(txtID.Text.Trim() == string.Empty)
			{
				MessageBox.Show( "ID值不能为空，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus();
				return;
			}

			// The duplicate check is skipped when the typed ID equals the selected node's own ID,
			// compared trimmed, so a node can keep its ID. Any other node with that ID blocks the
			// update.
			if(IsSelectedNode(txtID.Text) == false && CheckID(tvTreeView.Nodes,txtID.Text))
			{
				MessageBox.Show( "该ID已经存在，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus(); 
				txtID.SelectAll();
				return;
			}

			tvTreeView.SelectedNode.Text = txtText.Text;
			
			// The Tag is rebuilt from the boxes alone, so attributes that came from a loaded file
			// but have no box are dropped and the element becomes MenuItem. Src and Src2 are
			// written only when non-blank, Checked only when ticked, and Tag and HasChild always.
			XmlDocument xmlDom = new XmlDocument();
			XmlNode xmlNode = xmlDom.CreateElement("MenuItem");

			XmlAttribute attr = xmlDom.CreateAttribute("Text");
			attr.Value = txtText.Text;
			xmlNode.Attributes.Append(attr);
			
			attr = xmlDom.CreateAttribute("ID");
			attr.Value = txtID.Text;
			xmlNode.Attributes.Append(attr);

			if(txtSrc.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src");
				attr.Value = txtSrc.Text;
				xmlNode.Attributes.Append(attr);
			}
			
			if(txtSrc2.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src2");
				attr.Value = txtSrc2.Text;
				xmlNode.Attributes.Append(attr);
			}

			
			attr = xmlDom.CreateAttribute("Tag");
			attr.Value = txtTag.Text;
			xmlNode.Attributes.Append(attr);

			attr = xmlDom.CreateAttribute("HasChild");
			// bool.ToString gives "True" or "False", which the case-insensitive compare on
			// selection reads back.
			attr.Value = ckboxChild.Checked.ToString();
			xmlNode.Attributes.Append(attr);
			
			if(ckboxCheck.Checked)
			{
				attr = xmlDom.CreateAttribute("Checked");
				attr.Value = "True";
				xmlNode.Attributes.Append(attr);
			}
			xmlDom.AppendChild(xmlNode);
			
			tvTreeView.SelectedNode.Tag = xmlDom.OuterXml;			
		
		}

		/// <summary>
		/// Needs no selection. The new node is added at the end of the top level with the same
		/// attribute rules as an update.
		/// </summary>
		private void btnAddRoot_Click(object sender, System.EventArgs e)
		{
			if(txtID.Text.Trim() == string.Empty)
			{
				MessageBox.Show( "ID值不能为空，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus();
				return;
			}

			if(CheckID(tvTreeView.Nodes,txtID.Text))
			{
				MessageBox.Show( "该ID已经存在，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus(); 
				txtID.SelectAll();
				return;
			}
			
			TreeNode treeNode = new TreeNode();
			treeNode.Text = txtText.Text;
			
			XmlDocument xmlDom = new XmlDocument();
			XmlNode xmlNode = xmlDom.CreateElement("MenuItem");

			XmlAttribute attr = xmlDom.CreateAttribute("Text");
			attr.Value = txtText.Text;
			xmlNode.Attributes.Append(attr);
			
			attr = xmlDom.CreateAttribute("ID");
			attr.Value = txtID.Text;
			xmlNode.Attributes.Append(attr);

			if(txtSrc.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src");
				attr.Value = txtSrc.Text;
				xmlNode.Attributes.Append(attr);
			}
			
			if(txtSrc2.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src2");
				attr.Value = txtSrc2.Text;
				xmlNode.Attributes.Append(attr);
			}

			attr = xmlDom.CreateAttribute("Tag");
			attr.Value = txtTag.Text;
			xmlNode.Attributes.Append(attr);

			attr = xmlDom.CreateAttribute("HasChild");
			attr.Value = ckboxChild.Checked.ToString();
			xmlNode.Attributes.Append(attr);
			
			if(ckboxCheck.Checked)
			{
				attr = xmlDom.CreateAttribute("Checked");
				attr.Value = "True";
				xmlNode.Attributes.Append(attr);
			}
			xmlDom.AppendChild(xmlNode);
			
			treeNode.Tag = xmlDom.OuterXml;		

			tvTreeView.Nodes.Add(treeNode);
		}

		private void btnAddChild_Click(object sender, System.EventArgs e)
		{
			if(tvTreeView.SelectedNode == null)
			{
				MessageBox.Show("请选择父节点","提示");
				return;
			}
			
			if(txtID.Text.Trim() == string.Empty)
			{
				MessageBox.Show( "ID值不能为空，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus();
				return;
			}

			// Every node is checked, the selected parent included. Since selecting the parent
			// fills the boxes with its values, its ID must be changed before a child can be added.
			if(CheckID(tvTreeView.Nodes,txtID.Text))
			{
				MessageBox.Show( "该ID已经存在，请重新输入。","提示", MessageBoxButtons.OK,MessageBoxIcon.Information); 
				txtID.Focus(); 
				txtID.SelectAll();
				return;
			}

			TreeNode treeNode = new TreeNode();
			treeNode.Text = txtText.Text;
			
			XmlDocument xmlDom = new XmlDocument();
			XmlNode xmlNode = xmlDom.CreateElement("MenuItem");

			XmlAttribute attr = xmlDom.CreateAttribute("Text");
			attr.Value = txtText.Text;
			xmlNode.Attributes.Append(attr);
			
			attr = xmlDom.CreateAttribute("ID");
			attr.Value = txtID.Text;
			xmlNode.Attributes.Append(attr);

			if(txtSrc.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src");
				attr.Value = txtSrc.Text;
				xmlNode.Attributes.Append(attr);
			}
			
			if(txtSrc2.Text.Trim().Length > 0)
			{
				attr = xmlDom.CreateAttribute("Src2");
				attr.Value = txtSrc2.Text;
				xmlNode.Attributes.Append(attr);
			}

			attr = xmlDom.CreateAttribute("Tag");
			attr.Value = txtTag.Text;
			xmlNode.Attributes.Append(attr);

			attr = xmlDom.CreateAttribute("HasChild");
			attr.Value = ckboxChild.Checked.ToString();
			xmlNode.Attributes.Append(attr);
			if(ckboxCheck.Checked)
			{
				attr = xmlDom.CreateAttribute("Checked");
				attr.Value = "True";
				xmlNode.Attributes.Append(attr);
			}
			
			xmlDom.AppendChild(xmlNode);
			
			treeNode.Tag = xmlDom.OuterXml;			

			tvTreeView.SelectedNode.Nodes.Add(treeNode);	
		}

		/// <summary>
		/// Removes the node with its whole subtree, without asking.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(tvTreeView.SelectedNode != null)
				tvTreeView.SelectedNode.Remove();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// InnerXml of the document is the ToolBarData element's markup. The button's
			// DialogResult then closes the dialog with OK.
			DataXML = GetSaveDom().InnerXml;
		}

		/// <summary>
		/// Searches depth-first and stops at the first match. IDs are compared after trimming but
		/// with case kept, so " A " matches "A" while "a" does not.
		/// </summary>
		private bool CheckID(TreeNodeCollection treeNodes, string ID)
		{
			foreach(TreeNode treeNode in treeNodes)
			{
				XmlDocument xmlDom = new XmlDocument();
				xmlDom.LoadXml(treeNode.Tag.ToString());
				if(xmlDom.DocumentElement.Attributes["ID"] != null && xmlDom.DocumentElement.Attributes["ID"].Value.Trim() == ID.Trim())
				{
					return true;
				}
				if(treeNode.Nodes.Count>0)
				{
					if(CheckID(treeNode.Nodes,ID))
					{
						return true;
					}
				}
			}
			
			return false;
			
		}

		/// <summary>
		/// Returns false when nothing is selected or the selected node has no ID attribute.
		/// </summary>
		private bool IsSelectedNode(string sID)
		{
			if(tvTreeView.SelectedNode == null)
				return false;
			XmlDocument xmlDom = new XmlDocument();
			xmlDom.LoadXml(tvTreeView.SelectedNode.Tag.ToString());
			if(xmlDom.DocumentElement.Attributes["ID"] != null && xmlDom.DocumentElement.Attributes["ID"].Value.Trim() == sID.Trim())
			{
				return true;
			}
			return false;
		}

		private void TreeViewEditor_Load(object sender, System.EventArgs e)
		{
			// A null or unparsable DataXML leaves the tree empty. __FileName stays null either
			// way, so the first Save asks for a file.
			if(DataXML != null)
			{
				XmlDocument xmlDom = new XmlDocument();
				xmlDom.XmlResolver = null;
				try
				{
					xmlDom.LoadXml(DataXML);
				}
				catch
				{
					xmlDom = null;
				}
				if(xmlDom != null)
				{					
					OpenData(xmlDom);
				}
			}
			else
				return;
			}	

	}
}
