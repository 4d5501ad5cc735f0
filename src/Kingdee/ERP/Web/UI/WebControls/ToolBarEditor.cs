/*
 * Edits a two-level toolbar definition shown as a tree. Root nodes are toolbar items or
 * separators, and each root item may hold one level of child items. Every tree node keeps its data
 * in Tag: either the word "Group" for a separator, or a pipe-joined string in the order
 * ID|Src|Disable|Hide|ToolTip|SingleMode. Data comes in from the DataXML string when the form
 * loads, or from an XML file picked with Open, through OpenData and AddSubNode. It goes out as a
 * ToolBarData document of MenuItem and MenuItemGroup elements, to DataXML on OK or to disk on Save
 * and Save As. The property panel is filled from the selected node by the selection handlers and
 * written back by Update or the add buttons, which reject empty or already-used IDs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// Editor dialog for toolbar definitions.
	/// </summary>
	public class ToolBarEditor : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Path that Save writes to. It is null until Open loads a file or Save As picks one, and
	    /// while it is null Save redirects to Save As.
	    /// </summary>
	    private string __FileName;
        /// <summary>
        /// Backing store of DataXML; null unless the caller sets it or OK rebuilds it.
        /// </summary>
        private string __DataXML;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnSaveAs;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.OpenFileDialog dlgOpen;
		private System.Windows.Forms.SaveFileDialog dlgSave;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtID;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSrc;
		private System.Windows.Forms.CheckBox chkGroup;
		private System.Windows.Forms.Button btnAddButton;
		private System.Windows.Forms.Button btnAddChild;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.TreeView tvToolBar;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtTooltip;
		private System.Windows.Forms.CheckBox chkHide;
		private System.Windows.Forms.CheckBox chkDisable;
        /// <summary>
        /// SingleMode flag of a root item; the selection handlers enable it only for a root node
        /// that has children.
        /// </summary>
        private System.Windows.Forms.CheckBox ckboxSingle;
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
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.tvToolBar = new System.Windows.Forms.TreeView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckboxSingle = new System.Windows.Forms.CheckBox();
            this.chkHide = new System.Windows.Forms.CheckBox();
            this.chkDisable = new System.Windows.Forms.CheckBox();
            this.txtTooltip = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnAddChild = new System.Windows.Forms.Button();
            this.btnAddButton = new System.Windows.Forms.Button();
            this.chkGroup = new System.Windows.Forms.CheckBox();
            this.txtSrc = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(264, 224);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(72, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(360, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveAs.Location = new System.Drawing.Point(144, 224);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(80, 24);
            this.btnSaveAs.TabIndex = 10;
            this.btnSaveAs.Text = "另存为(&A)...";
            this.btnSaveAs.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Location = new System.Drawing.Point(73, 224);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(63, 24);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Location = new System.Drawing.Point(7, 224);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(62, 24);
            this.btnOpen.TabIndex = 8;
            this.btnOpen.Text = "打开(&O)...";
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "XML 文件|*.xml";
            // 
            // dlgSave
            // 
            this.dlgSave.FileName = "doc1";
            // 
            // tvToolBar
            // 
            this.tvToolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvToolBar.HideSelection = false;
            this.tvToolBar.ImageIndex = -1;
            this.tvToolBar.Location = new System.Drawing.Point(7, 7);
            this.tvToolBar.Name = "tvToolBar";
            this.tvToolBar.SelectedImageIndex = -1;
            this.tvToolBar.Size = new System.Drawing.Size(200, 209);
            this.tvToolBar.TabIndex = 11;
            this.tvToolBar.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvToolBar_AfterSelect);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckboxSingle);
            this.groupBox1.Controls.Add(this.chkHide);
            this.groupBox1.Controls.Add(this.chkDisable);
            this.groupBox1.Controls.Add(this.txtTooltip);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.btnUpdate);
            this.groupBox1.Controls.Add(this.btnAddChild);
            this.groupBox1.Controls.Add(this.btnAddButton);
            this.groupBox1.Controls.Add(this.chkGroup);
            this.groupBox1.Controls.Add(this.txtSrc);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtID);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtText);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Location = new System.Drawing.Point(213, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(259, 209);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "节点属性(&T)";
            // 
            // ckboxSingle
            // 
            this.ckboxSingle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ckboxSingle.Location = new System.Drawing.Point(16, 128);
            this.ckboxSingle.Name = "ckboxSingle";
            this.ckboxSingle.Size = new System.Drawing.Size(72, 16);
            this.ckboxSingle.TabIndex = 20;
            this.ckboxSingle.Text = "简单模式";
            this.ckboxSingle.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // chkHide
            // 
            this.chkHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkHide.Location = new System.Drawing.Point(176, 128);
            this.chkHide.Name = "chkHide";
            this.chkHide.Size = new System.Drawing.Size(80, 16);
            this.chkHide.TabIndex = 19;
            this.chkHide.Text = "是否隐藏";
            this.chkHide.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkHide.Visible = false;
            // 
            // chkDisable
            // 
            this.chkDisable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDisable.Location = new System.Drawing.Point(96, 128);
            this.chkDisable.Name = "chkDisable";
            this.chkDisable.Size = new System.Drawing.Size(80, 16);
            this.chkDisable.TabIndex = 18;
            this.chkDisable.Text = "是否禁用";
            this.chkDisable.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkDisable.Visible = false;
            // 
            // txtTooltip
            // 
            this.txtTooltip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTooltip.Location = new System.Drawing.Point(80, 101);
            this.txtTooltip.Name = "txtTooltip";
            this.txtTooltip.Size = new System.Drawing.Size(153, 20);
            this.txtTooltip.TabIndex = 17;
            this.txtTooltip.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 16;
            this.label4.Text = "Tooltip：";
            // 
            // btnUpdate
            // 
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdate.Location = new System.Drawing.Point(184, 144);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(64, 24);
            this.btnUpdate.TabIndex = 13;
            this.btnUpdate.Text = "修改";
            this.btnUpdate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnAddChild
            // 
            this.btnAddChild.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddChild.Location = new System.Drawing.Point(96, 176);
            this.btnAddChild.Name = "btnAddChild";
            this.btnAddChild.Size = new System.Drawing.Size(80, 24);
            this.btnAddChild.TabIndex = 12;
            this.btnAddChild.Text = "添加子节点";
            this.btnAddChild.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAddChild.Click += new System.EventHandler(this.btnAddChild_Click);
            // 
            // btnAddButton
            // 
            this.btnAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddButton.Location = new System.Drawing.Point(7, 176);
            this.btnAddButton.Name = "btnAddButton";
            this.btnAddButton.Size = new System.Drawing.Size(81, 24);
            this.btnAddButton.TabIndex = 11;
            this.btnAddButton.Text = "添加主节点";
            this.btnAddButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAddButton.Click += new System.EventHandler(this.btnAddButton_Click);
            // 
            // chkGroup
            // 
            this.chkGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkGroup.Location = new System.Drawing.Point(16, 152);
            this.chkGroup.Name = "chkGroup";
            this.chkGroup.Size = new System.Drawing.Size(104, 16);
            this.chkGroup.TabIndex = 9;
            this.chkGroup.Text = "是否是分组线";
            this.chkGroup.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkGroup.CheckStateChanged += new System.EventHandler(this.chkGroup_CheckStateChanged);
            // 
            // txtSrc
            // 
            this.txtSrc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSrc.Location = new System.Drawing.Point(80, 73);
            this.txtSrc.Name = "txtSrc";
            this.txtSrc.Size = new System.Drawing.Size(153, 20);
            this.txtSrc.TabIndex = 8;
            this.txtSrc.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 16);
            this.label3.TabIndex = 7;
            this.label3.Text = "Src：";
            // 
            // txtID
            // 
            this.txtID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtID.Location = new System.Drawing.Point(80, 45);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(153, 20);
            this.txtID.TabIndex = 6;
            this.txtID.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "ID：";
            // 
            // txtText
            // 
            this.txtText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtText.Location = new System.Drawing.Point(80, 16);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(153, 20);
            this.txtText.TabIndex = 4;
            this.txtText.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Text：";
            // 
            // btnDelete
            // 
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Location = new System.Drawing.Point(184, 176);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(64, 24);
            this.btnDelete.TabIndex = 10;
            this.btnDelete.Text = "删除";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // ToolBarEditor
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 253);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tvToolBar);
            this.Controls.Add(this.btnSaveAs);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolBarEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "工具栏生成器";
            this.Load += new System.EventHandler(this.ToolBarEditor_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// XML text shared with the caller. The Load handler reads it once to build the tree, and
        /// OK replaces it with the rebuilt document, so setting it after the form has loaded does
        /// not refresh the tree.
        /// </summary>
        public string DataXML
        {
            get
            {
                return __DataXML;
            }
            set
            {
                __DataXML = value;
            }
        }
        #region 保存数据
        /// <summary>
        /// Runs before the form closes with the DialogResult.OK set on the button, serialising the
        /// tree into DataXML so the caller can read it once ShowDialog returns. The element layout
        /// matches btnSave_Click; only the destination differs.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
             XmlDocument newdom = new XmlDocument();

            // Root element; each top-level tree node becomes one child of it, in tree order.
            newdom.LoadXml("<ToolBarData />");

           foreach (TreeNode tn in this.tvToolBar.Nodes) 
           {
               // Separators carry no attributes, so their Tag is never split.
               if (tn.Tag.ToString() == "Group")
               {
                   XmlNode nodegroup = newdom.CreateElement("MenuItemGroup");
                   newdom.DocumentElement.AppendChild(nodegroup);
               }
               else
               {
                   XmlNode node = newdom.CreateElement("MenuItem");

                   XmlAttribute attr = newdom.CreateAttribute("Text");
                   attr.Value = tn.Text;
                   node.Attributes.Append(attr);

                 // Tag fields are positional. For example, a Tag of "new|new.gif|False|False|New
                 // file|false" gives ID new, Src new.gif, Disable False, Hide False, ToolTip New
                 // file and, only when the node has children, SingleMode false.
                 string[] value = tn.Tag.ToString().Split('|');

                   attr = newdom.CreateAttribute("ID");
                   attr.Value = value[0].Trim();
                   node.Attributes.Append(attr);

                   attr = newdom.CreateAttribute("Src");
                   attr.Value = value[1].Trim();
                   node.Attributes.Append(attr);

                   attr = newdom.CreateAttribute("Disable");
                   attr.Value = value[2].Trim();
                   node.Attributes.Append(attr);

                   attr = newdom.CreateAttribute("Hide");
                   attr.Value = value[3].Trim();
                   node.Attributes.Append(attr);

                   attr = newdom.CreateAttribute("ToolTip");
                   attr.Value = value[4].Trim();
                   node.Attributes.Append(attr);

                       // SingleMode is written only for items with children, and those children
                       // are serialised into this element by SaveSubNode; a childless root drops
                       // its sixth field.
                       if (tn.Nodes.Count > 0)
                       {
                           attr = newdom.CreateAttribute("SingleMode");
                           attr.Value = value[5].Trim();
                           node.Attributes.Append(attr);
                           this.SaveSubNode(node, tn);
                       }

                   newdom.DocumentElement.AppendChild(node);
                   
               }
               
                
           }

           // The document was built from a bare element with no declaration, so the stored text
           // starts at ToolBarData.
           DataXML = newdom.InnerXml;
        }
        #endregion

        #region 打开XML
        /// <summary>
        /// Replaces the current tree with the contents of a chosen XML file. The file name is
        /// remembered only after the file parses, so a later Save writes back to it.
        /// </summary>
        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            if (this.dlgOpen.ShowDialog() == DialogResult.OK)
            {
                XmlDocument dom = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities that the
                // file refers to.
                dom.XmlResolver = null;
                // A file that cannot be read or parsed is ignored, as unparseable DataXML is on
                // load: the tree and the file name stay as they were.
                try
                {
                    dom.Load(this.dlgOpen.FileName);
                }
                catch
                {
                    dom = null;
                }
                if (dom != null)
                {
                    this.__FileName = this.dlgOpen.FileName;
                    // OpenData only appends nodes, so the old tree must be cleared first.
                    this.tvToolBar.Nodes.Clear();
                    this.OpenData(dom);
                }
            }
        }
        /// <summary>
        /// Builds one root tree node per child of the document element. Children named
        /// MenuItemGroup become separators; every other child is treated as an item whose Text
        /// attribute is read directly. A missing ID, Src, Disable, Hide, ToolTip or SingleMode
        /// becomes an empty field, so the Tag always has six fields; for example, a MenuItem with
        /// Text Open and ID open gets the Tag "open|||||".
        /// </summary>
        private void OpenData(XmlDocument xmlDom)
        {           
            TreeNode tn;
            foreach (XmlNode xn in xmlDom.DocumentElement.ChildNodes)
            {
                tn = new TreeNode();
                if (xn.Name == "MenuItemGroup")
                {
                    tn.Text = "-------";
                    tn.Tag = "Group";
                }
                else
                {
                    tn.Text = xn.Attributes["Text"].Value;

                    if (xn.Attributes["ID"] != null)
                        tn.Tag = xn.Attributes["ID"].Value;
                    else
                        tn.Tag = string.Empty;

                    if (xn.Attributes["Src"] != null)
                        tn.Tag += "|" + xn.Attributes["Src"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["Disable"] != null)
                        tn.Tag += "|" + xn.Attributes["Disable"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["Hide"] != null)
                        tn.Tag += "|" + xn.Attributes["Hide"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["ToolTip"] != null)
                        tn.Tag += "|" + xn.Attributes["ToolTip"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["SingleMode"] != null)
                        tn.Tag += "|" + xn.Attributes["SingleMode"].Value;
                    else
                        tn.Tag += "|" + string.Empty;
                }
                this.tvToolBar.Nodes.Add(tn);
                // Children go down exactly one level through AddSubNode, which does not recurse,
                // so the tree stays two levels deep.
                if (xn.HasChildNodes)
                {
                    this.AddSubNode(xn, tn);
                }
            }
        }
        /// <summary>
        /// Applies the same element-to-node mapping as OpenData to the children of one element, but
        /// stops the Tag at ToolTip with five fields, because SingleMode belongs to root items
        /// only. SaveSubNode and the selection handlers read no further than index 4 for child
        /// nodes.
        /// </summary>
        private void AddSubNode(XmlNode xmlnode, TreeNode treenode)
        {
            TreeNode tn;
            foreach (XmlNode xn in xmlnode.ChildNodes)
            {
                tn = new TreeNode();
                if (xn.Name == "MenuItemGroup")
                {
                    tn.Text = "-------";
                    tn.Tag = "Group";
                }
                else
                {
                    tn.Text = xn.Attributes["Text"].Value;

                    if (xn.Attributes["ID"] != null)
                        tn.Tag = xn.Attributes["ID"].Value;
                    else
                        tn.Tag = string.Empty;

                    if (xn.Attributes["Src"] != null)
                        tn.Tag += "|" + xn.Attributes["Src"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["Disable"] != null)
                        tn.Tag += "|" + xn.Attributes["Disable"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["Hide"] != null)
                        tn.Tag += "|" + xn.Attributes["Hide"].Value;
                    else
                        tn.Tag += "|" + string.Empty;

                    if (xn.Attributes["ToolTip"] != null)
                        tn.Tag += "|" + xn.Attributes["ToolTip"].Value;
                    else
                        tn.Tag += "|" + string.Empty;
                }
                treenode.Nodes.Add(tn);
            }
        }
        #endregion

        #region 保存XML文件
        /// <summary>
        /// Writes the tree to __FileName. With no file known it routes through Save As, which sets
        /// the name and clicks Save again so that this check then passes. Cancelling the save
        /// dialog leaves nothing written.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (this.__FileName == null)
            {
                this.btnSaveAs.PerformClick();
                return;
            }
            XmlDocument newdom = new XmlDocument();
            newdom.LoadXml("<ToolBarData />");
            foreach (TreeNode tn in this.tvToolBar.Nodes)
            {
                if (tn.Tag.ToString() == "Group")
                {
                    XmlNode noden = newdom.CreateElement("MenuItemGroup");
                    newdom.DocumentElement.AppendChild(noden);
                }
                else
                {
                    XmlNode node = newdom.CreateElement("MenuItem");
                    XmlAttribute attr = newdom.CreateAttribute("Text");
                    attr.Value = tn.Text;
                    node.Attributes.Append(attr);
                    string[] value = tn.Tag.ToString().Split('|');
                    attr = newdom.CreateAttribute("ID");
                    attr.Value = value[0].Trim();
                    node.Attributes.Append(attr);
                    attr = newdom.CreateAttribute("Src");
                    attr.Value = value[1].Trim();
                    node.Attributes.Append(attr);
                    attr = newdom.CreateAttribute("Disable");
                    attr.Value = value[2].Trim();
                    node.Attributes.Append(attr);
                    attr = newdom.CreateAttribute("Hide");
                    attr.Value = value[3].Trim();
                    node.Attributes.Append(attr);
                    attr = newdom.CreateAttribute("ToolTip");
                    attr.Value = value[4].Trim();
                    node.Attributes.Append(attr);

                    if (tn.Nodes.Count > 0)
                    {
                        attr = newdom.CreateAttribute("SingleMode");
                        attr.Value = value[5].Trim();
                        node.Attributes.Append(attr);
                        this.SaveSubNode(node, tn);
                    }

                    newdom.DocumentElement.AppendChild(node);
                }

            }
           // XmlDocument.Save overwrites any existing file at this path.
           newdom.Save(this.__FileName);
        }
        /// <summary>
        /// Appends one element per child tree node under xmlnode, creating each through
        /// xmlnode.OwnerDocument so it belongs to the same document. Unlike the root level, no
        /// SingleMode attribute is written here.
        /// </summary>
        private void SaveSubNode(XmlNode xmlnode, TreeNode trnode)
        {
            
            XmlNode node;
            XmlAttribute attr;
            foreach (TreeNode tn in trnode.Nodes)
            {
                if (tn.Tag.ToString() == "Group")
                {
                    node = xmlnode.OwnerDocument.CreateElement("MenuItemGroup");                    
                    xmlnode.AppendChild(node);
                }
                else
                {
                    node = xmlnode.OwnerDocument.CreateElement("MenuItem");
                    attr = xmlnode.OwnerDocument.CreateAttribute("Text");
                    attr.Value = tn.Text;
                    node.Attributes.Append(attr);
                    string[] value = tn.Tag.ToString().Split('|');
                    attr = xmlnode.OwnerDocument.CreateAttribute("ID");
                    attr.Value = value[0].Trim();
                    node.Attributes.Append(attr);
                    // Src is left out when blank rather than written empty; a child saved this way
                    // reloads with an empty Src field through AddSubNode.
                    if (value[1].Trim().Length > 0)
                    {
                        attr = xmlnode.OwnerDocument.CreateAttribute("Src");
                        attr.Value = value[1].Trim();
                        node.Attributes.Append(attr);
                    }
                    attr = xmlnode.OwnerDocument.CreateAttribute("Disable");
                    attr.Value = value[2].Trim();
                    node.Attributes.Append(attr);
                    attr = xmlnode.OwnerDocument.CreateAttribute("Hide");
                    attr.Value = value[3].Trim();
                    node.Attributes.Append(attr);
                    attr = xmlnode.OwnerDocument.CreateAttribute("ToolTip");
                    attr.Value = value[4].Trim();
                    node.Attributes.Append(attr);

                    xmlnode.AppendChild(node);
                }
            }
        }
        #endregion

        #region 另存为
        /// <summary>
        /// The filter is set on every use. The chosen path becomes the current file, and Save is
        /// then triggered to do the actual writing.
        /// </summary>
        private void btnSaveAs_Click(object sender, System.EventArgs e)
        {
            this.dlgSave.Filter = "XML 文件|*.xml";
            if (this.dlgSave.ShowDialog() == DialogResult.OK)
            {
                this.__FileName = this.dlgSave.FileName;
                this.btnSave.PerformClick();
            }
        }
        #endregion

        #region 选择TreeView控件触发
        /// <summary>
        /// Copies the selected node into the property panel and sets which controls apply: Add
        /// Child only on root nodes, SingleMode only on roots that have children, and the text
        /// fields only on non-separators. Changing chkGroup.Checked here raises
        /// chkGroup_CheckStateChanged when the state actually changes, which fills the same fields
        /// before this method carries on.
        /// </summary>
        private void tvToolBar_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            this.btnAddChild.Enabled = (this.tvToolBar.SelectedNode.Parent == null);
            this.txtText.Text = this.tvToolBar.SelectedNode.Text;
            

            this.chkDisable.Enabled = this.tvToolBar.SelectedNode.Tag.ToString() != "Group";
            this.chkHide.Enabled = this.tvToolBar.SelectedNode.Tag.ToString() != "Group";

            this.ckboxSingle.Enabled = this.btnAddChild.Enabled && (this.tvToolBar.SelectedNode.Nodes.Count > 0);

            // A separator has no ID or Src, so those boxes are emptied to keep stale values from
            // an earlier selection out of an Update.
            if (this.tvToolBar.SelectedNode.Tag.ToString() == "Group")
            {
                this.chkGroup.Checked = true;
                this.txtText.Enabled = false;
                this.txtSrc.Enabled = false;
                this.txtTooltip.Enabled = false;
                this.txtID.Enabled = false;
                this.txtID.Text = string.Empty;
                this.txtSrc.Text = string.Empty;
            }
            else
            {
                this.chkGroup.Checked = false;
                this.txtText.Enabled = true;
                this.txtSrc.Enabled = true;
                this.txtID.Enabled = true;
                this.txtTooltip.Enabled = true;
                string[] s = this.tvToolBar.SelectedNode.Tag.ToString().Split('|');
                this.txtID.Text = s[0].ToString().Trim();                
                this.txtSrc.Text = s[1].ToString().Trim();
                // Flags are stored through bool.ToString as True or False, so they are compared
                // lower-cased; any other text, including an empty field loaded from a file, reads
                // as unchecked.
                this.chkDisable.Checked = (s[2].ToString().Trim().ToLower() == "true");
                this.chkHide.Checked = (s[3].ToString().Trim().ToLower() == "true");
                this.txtTooltip.Text = s[4].ToString().Trim();

                // Index 5 is read only when SingleMode is enabled, that is for a root item with
                // children, whose Tag has six fields.
                if (this.ckboxSingle.Enabled)
                {
                    this.ckboxSingle.Checked = (s[5].ToString().Trim().ToLower() == "true");
                }
            }
            
        }
        #endregion

        #region 对节点进行编辑
        /// <summary>
        /// Writes the panel back into the selected node after checking that an item has a non-empty
        /// ID that is not used anywhere else in the tree.
        /// </summary>
        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            if (this.tvToolBar.SelectedNode == null)
            {
                MessageBox.Show("请选择节点", "提示");
                return;
            }
            if (!this.chkGroup.Checked && this.txtID.Text.Trim() == string.Empty)
            {
                MessageBox.Show("ID值不能为空，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtID.Focus();
                return;
            }
            // The node's own ID is exempt from the duplicate search. If the selected node has ID
            // save, typing save again skips CheckID; typing open while another node already has ID
            // open is refused.
            if (!this.IsSelectedNode(this.txtID.Text))
            {
                if (this.CheckID(this.tvToolBar.Nodes,this.txtID.Text))
                {
                    MessageBox.Show("该ID已经存在，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.txtID.Focus();
                    this.txtID.SelectAll();
                    return;
                }
            }

            if (this.chkGroup.Checked)
            {
                this.tvToolBar.SelectedNode.Text = "-------";
                this.tvToolBar.SelectedNode.Tag = "Group";
            }
            else
            {
                this.tvToolBar.SelectedNode.Text = this.txtText.Text;
                // Rebuilds the full six-field Tag. SingleMode falls back to false when its box is
                // disabled, so a child node edited here also gains a sixth field.
                this.tvToolBar.SelectedNode.Tag = this.txtID.Text + "|" + this.txtSrc.Text + "|" + this.chkDisable.Checked.ToString() + "|" + this.chkHide.Checked.ToString() + "|" + this.txtTooltip.Text +
                    "|" + (this.ckboxSingle.Enabled ? this.ckboxSingle.Checked.ToString() : "false");
            }
        }
        /// <summary>
        /// Switches the panel between separator mode and item mode whenever the Group box changes,
        /// whether the user ticks it or tvToolBar_AfterSelect sets it. SingleMode is disabled first
        /// and re-enabled only when returning to item mode on a root node with children.
        /// </summary>
        private void chkGroup_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.chkDisable.Enabled = !this.chkGroup.Checked;
            this.chkHide.Enabled = !this.chkGroup.Checked;
            this.ckboxSingle.Enabled = false;

            if (this.chkGroup.Checked)
            {
                this.txtText.Enabled = false;
                // btnAddButton takes this text as the new separator's caption, while Update stores
                // the same caption directly.
                this.txtText.Text = "-------";
                this.txtID.Enabled = false;
                this.txtID.Clear();
                this.txtSrc.Enabled = false;
                this.txtSrc.Clear();
                this.txtTooltip.Enabled = false;
                this.txtTooltip.Clear();
            }
            else
            {
                this.txtText.Enabled  = true;
                this.txtText.Clear();
                this.txtID.Enabled = true;
                this.txtSrc.Enabled = true;
                this.txtTooltip.Enabled = true;
                // Leaving separator mode reloads the selected node's values, if a node is
                // selected, so the fields are not left blank; for a separator node only its text
                // is restored.
                if (this.tvToolBar.SelectedNode != null)
                {
                    this.txtText.Text = tvToolBar.SelectedNode.Text;
                    this.ckboxSingle.Enabled = (this.tvToolBar.SelectedNode.Parent == null) && (this.tvToolBar.SelectedNode.Nodes.Count > 0);

                    if (this.tvToolBar.SelectedNode.Tag.ToString() != "Group")
                    {
                        string[] s = this.tvToolBar.SelectedNode.Tag.ToString().Split('|');
                        this.txtID.Text = s[0].ToString().Trim();
                        this.txtSrc.Text = s[1].ToString().Trim();
                        this.chkDisable.Checked = (s[2].ToString().Trim().ToLower() == "true");
                        this.chkHide.Checked = (s[3].ToString().Trim().ToLower() == "true");
                        this.txtTooltip.Text = s[4].ToString().Trim();

                        if (this.ckboxSingle.Enabled)
                        {
                            this.ckboxSingle.Checked = (s[5].ToString().Trim().ToLower() == "true");
                        }
                    }
                }
               
            }
                                    

        }
        #endregion

        #region 添加节点
        /// <summary>
        /// Appends a new root node built from the panel. The ID must be non-empty unless Group is
        /// ticked and must not match any ID already in the tree; an empty text becomes TreeNode.
        /// </summary>
        private void btnAddButton_Click(object sender, System.EventArgs e)
        {
            if (!this.chkGroup.Checked && this.txtID.Text.Trim() == string.Empty)
            {
                MessageBox.Show("ID值不能为空，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtID.Focus();
                return;
            }
            if (this.CheckID(this.tvToolBar.Nodes,this.txtID.Text))
            {
                    MessageBox.Show("该ID已经存在，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.txtID.Focus();
                    this.txtID.SelectAll();
                    return;
            }
            TreeNode tn = new TreeNode();
            tn.Text = this.txtText.Text.Length < 1 ? "TreeNode" : this.txtText.Text;
            // Separator nodes get the bare Tag Group; items get all six fields, with SingleMode
            // false unless its box is enabled.
            tn.Tag = (!this.chkGroup.Checked) ? this.txtID.Text + "|" + this.txtSrc.Text + "|" + this.chkDisable.Checked.ToString() + "|" + this.chkHide.Checked.ToString() 
                + "|" + this.txtTooltip.Text+ "|" + (this.ckboxSingle.Enabled ? this.ckboxSingle.Checked.ToString() : "false") : "Group";
            this.tvToolBar.Nodes.Add(tn);
        }
        /// <summary>
        /// Adds a child under the selected node, which must be a root item that is not a separator,
        /// keeping the tree at two levels. The same ID checks as btnAddButton apply, and the
        /// child's sixth field is always false.
        /// </summary>
        private void btnAddChild_Click(object sender, System.EventArgs e)
        {
            if (this.tvToolBar.SelectedNode == null)
            {
                MessageBox.Show("请选择根父节点", "提示");
                return;
            }
            if (this.tvToolBar.SelectedNode.Tag.ToString() == "Group")
            {
                MessageBox.Show("请选择非分组线节点", "提示");
                return;
            }
            if (this.tvToolBar.SelectedNode.Parent != null)
            {
                MessageBox.Show("只能添加到根父节点", "提示");
                return;
            }
            if (!this.chkGroup.Checked && this.txtID.Text.Trim() == string.Empty)
            {
                MessageBox.Show("ID值不能为空，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtID.Focus();
                return;
            }
            if (this.CheckID(this.tvToolBar.Nodes, this.txtID.Text))
            {
                MessageBox.Show("该ID已经存在，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtID.Focus();
                this.txtID.SelectAll();
                return;
            }
            TreeNode tn = new TreeNode();
            tn.Text = this.txtText.Text.Length < 1 ? "TreeNode" : this.txtText.Text;
            tn.Tag = (!this.chkGroup.Checked) ? this.txtID.Text + "|" + this.txtSrc.Text + "|" + this.chkDisable.Checked.ToString() + "|" + this.chkHide.Checked.ToString() 
                + "|" + this.txtTooltip.Text + "|" + "false" : "Group";
            this.tvToolBar.SelectedNode.Nodes.Add(tn);

            // The selected root now has at least one child, which is the condition under which
            // SingleMode applies to it.
            this.ckboxSingle.Enabled = true;

        }
        #endregion

        #region 删除节点
        /// <summary>
        /// Remove detaches the selected node together with all its children; with no selection
        /// nothing happens.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (this.tvToolBar.SelectedNode != null)
            {
                this.tvToolBar.SelectedNode.Remove();
            }
        }
        #endregion

        #region 窗体启动从DataXML加载XML数据
        /// <summary>
        /// Builds the tree from DataXML when the caller supplied it. Null text leaves the tree
        /// empty, and so does text that fails to parse, because the parse error is swallowed.
        /// </summary>
        private void ToolBarEditor_Load(object sender, System.EventArgs e)
        {
            if (this.DataXML != null)
            {
                XmlDocument dom = new XmlDocument();
                // A null resolver stops the parse from fetching external DTDs or entities that the
                // text refers to.
                dom.XmlResolver = null;
                try
                {
                    dom.LoadXml(this.DataXML);
                }
                catch
                {
                    dom = null;
                }
                if (dom != null)
                {
                    this.OpenData(dom);
                }
            }
        }
        #endregion

        #region 检验ID
        /// <summary>
        /// Depth-first search, at any depth, for a node whose first Tag field, trimmed, equals the
        /// trimmed ID; it returns true at the first match. A separator's Tag splits to the single
        /// field Group, so that text counts as taken whenever the tree holds a separator.
        /// </summary>
        private bool CheckID(TreeNodeCollection treenodes,string ID)
        {
            foreach (TreeNode tn in treenodes)
            {
                string[] s = tn.Tag.ToString().Split('|');
                if (s[0].ToString().Trim() == ID.Trim())
                {
                    return true;
                }
                if (tn.Nodes.Count > 0)
                {
                    if (this.CheckID(tn.Nodes, ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region 判断是否是选中的节点
        /// <summary>
        /// Tells whether sID, trimmed, is the ID of the selected node itself, and returns false
        /// when nothing is selected. For a selected separator the field compared is Group.
        /// </summary>
        private bool IsSelectedNode(string sID)
        {
            if (this.tvToolBar.SelectedNode == null)
            {
                return false;
            }
            string[] s = this.tvToolBar.SelectedNode.Tag.ToString().Split('|');
            return (s.Length > 0 && s[0].Trim() == sID.Trim());
            
        }
        #endregion
    }
}
