/*
 * Edits a nested menu in a Windows Forms dialog and moves it to and from XML. A caller sets
 * DataXML before showing the form. Load parses that XML into the TreeView, and the OK button
 * writes the tree back into DataXML as a MainMenuData element holding nested MenuItem elements.
 * Top-level nodes carry only their text. Every nested node packs its ID, Target, URL, Method and
 * ToolTip into its Tag as one pipe-separated string, which the selection handler, the ID checks
 * and the XML writer all split by position. Open, Save and Save As share the DataFileName field to
 * decide which file to use.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    public class MainMenuEditor : Form
    {
        private Button btnAddChild;
        private Button btnAddRoot;
        private Button btnCancel;
        private Button btnDelete;
        private Button btnOk;
        private Button btnOpen;
        private Button btnSave;
        private Button btnSaveAs;
        private Button btnUpdata;
        private IContainer components = null;
        /// <summary>
        /// Null until Open or Save As picks a file; Save treats null as the signal to go through
        /// Save As first.
        /// </summary>
        private string DataFileName;
        /// <summary>
        /// Serves both directions: Load reads it once, and the OK handler replaces it. Cancel has
        /// no handler, so it keeps the value the caller set.
        /// </summary>
        private string dataXML;
        private SaveFileDialog dlgSave;
        private GroupBox groupBox1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private OpenFileDialog openFileDlg;
        private TextBox txtID;
        private TextBox txtMeth;
        private TextBox txtTarget;
        private TextBox txtText;
        private TextBox txtTooltip;
        private TextBox txtURL;
        private TreeView tvMainMenu;

        public MainMenuEditor()
        {
            this.InitializeComponent();
        }

        public string DataXML
        {
            get
            {
                return this.dataXML;
            }
            set
            {
                this.dataXML = value;
            }
        }

        /// <summary>
        /// Recursively copies the MenuItem children of xmlnode under treenode, building each Tag in
        /// the order ID|Target|URL|Method|ToolTip that AfterSelect and SaveSubNode read back. Each
        /// nested item needs ID, Target, URL and Method attributes; only ToolTip may be missing.
        /// </summary>
        private void AddSubNode(XmlNode xmlnode, TreeNode treenode)
        {
            for (int i = 0; i < xmlnode.ChildNodes.Count; i++)
            {
                XmlNode child = xmlnode.ChildNodes[i];
                TreeNode node = new TreeNode {
                    Text = child.Attributes["Text"].Value
                };
                string tooltip = (child.Attributes["ToolTip"] == null) ? "" : child.Attributes["ToolTip"].Value;
                // With ID "10", Target "main", URL "a.aspx", Method "1" and no ToolTip, the Tag is
                // "10|main|a.aspx|1|", which splits into five fields with an empty last one.
                node.Tag = child.Attributes["ID"].Value + "|" + child.Attributes["Target"].Value + "|" + child.Attributes["URL"].Value + "|" + child.Attributes["Method"].Value + "|" + tooltip;
                treenode.Nodes.Add(node);
                if (child.HasChildNodes)
                {
                    this.AddSubNode(child, node);
                }
            }
        }

        /// <summary>
        /// Adds a node under the selected node, whether root or nested, so menus can nest to any
        /// depth. The ID must be non-blank and unused anywhere in the tree. On either failure the
        /// focus returns to the ID box and nothing is added.
        /// </summary>
        private void btnAddChild_Click(object sender, EventArgs e)
        {
            if (this.tvMainMenu.SelectedNode == null)
            {
                MessageBox.Show("请选择父节点", "提示");
            }
            else if (this.txtID.Text.Trim() == string.Empty)
            {
                MessageBox.Show("ID值不能为空，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtID.Focus();
            }
            else if (this.CheckID(this.tvMainMenu.Nodes, this.txtID.Text))
            {
                MessageBox.Show("该ID已经存在，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtID.Focus();
                this.txtID.SelectAll();
            }
            else
            {
                // The Tag is built from the raw box contents; trimming happens only when it is
                // read back or saved.
                TreeNode node = new TreeNode {
                    Text = this.txtText.Text,
                    Tag = this.txtID.Text + "|" + this.txtTarget.Text + "|" + this.txtURL.Text + "|" + this.txtMeth.Text + "|" + this.txtTooltip.Text
                };
                this.tvMainMenu.SelectedNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// A root gets text only, with no ID check and no Tag. CheckID and IsSelectedNode skip null
        /// Tags, and AfterSelect shows empty fields for it.
        /// </summary>
        private void btnAddRoot_Click(object sender, EventArgs e)
        {
            TreeNode node = new TreeNode {
                Text = this.txtText.Text
            };
            this.tvMainMenu.Nodes.Add(node);
        }

        /// <summary>
        /// Removing a node removes all its descendants too. The Delete key reaches this handler as
        /// well, so it gets the same confirmation.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if ((this.tvMainMenu.SelectedNode != null) && (MessageBox.Show("是否删除当前选中节点？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                this.tvMainMenu.SelectedNode.Remove();
            }
        }

        /// <summary>
        /// Rebuilds the whole menu from the tree into DataXML. Root MenuItems get only a Text
        /// attribute, and SaveSubNode writes everything beneath them. Because btnOk has
        /// DialogResult OK, the form closes after this runs, and the caller reads DataXML once
        /// ShowDialog returns OK.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<MainMenuData />");
            for (int i = 0; i < this.tvMainMenu.Nodes.Count; i++)
            {
                XmlNode node = document.CreateElement("MenuItem");
                XmlAttribute attribute = document.CreateAttribute("Text");
                attribute.Value = this.tvMainMenu.Nodes[i].Text;
                node.Attributes.Append(attribute);
                if (this.tvMainMenu.Nodes[i].Nodes.Count > 0)
                {
                    this.SaveSubNode(node, this.tvMainMenu.Nodes[i]);
                }
                document.DocumentElement.AppendChild(node);
            }
            // Holds just the MainMenuData element, the same shape Load reads back through
            // OpenData, so passing it in again restores the tree.
            this.DataXML = document.InnerXml;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.openFileDlg.Filter = "XML 文件|*.xml";
            if (this.openFileDlg.ShowDialog() == DialogResult.OK)
            {
                // The tree is cleared after a good load, so the file replaces the current menu
                // instead of merging with it. A malformed file leaves the menu and file name as
                // they were.
                XmlDocument xmlDom = new XmlDocument();
                try
                {
                    xmlDom.Load(this.openFileDlg.FileName);
                }
                catch
                {
                    return;
                }
                this.DataFileName = this.openFileDlg.FileName;
                this.tvMainMenu.Nodes.Clear();
                this.OpenData(xmlDom);
            }
        }

        /// <summary>
        /// Builds the same XML as btnOk_Click and writes it to DataFileName. When no file has been
        /// chosen yet, it hands off to Save As, which sets the name and calls back here, so the
        /// write happens on that second pass.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.DataFileName == null)
            {
                this.btnSaveAs.PerformClick();
            }
            else
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml("<MainMenuData />");
                for (int i = 0; i < this.tvMainMenu.Nodes.Count; i++)
                {
                    XmlNode node = document.CreateElement("MenuItem");
                    XmlAttribute attribute = document.CreateAttribute("Text");
                    attribute.Value = this.tvMainMenu.Nodes[i].Text;
                    node.Attributes.Append(attribute);
                    if (this.tvMainMenu.Nodes[i].Nodes.Count > 0)
                    {
                        this.SaveSubNode(node, this.tvMainMenu.Nodes[i]);
                    }
                    document.DocumentElement.AppendChild(node);
                }
                // Replaces any existing file at this path.
                document.Save(this.DataFileName);
            }
        }

        /// <summary>
        /// The name has to be stored before PerformClick; otherwise btnSave_Click would still see
        /// null and open this dialog again. Cancelling the dialog keeps the previous file name and
        /// writes nothing.
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            this.dlgSave.Filter = "XML 文件|*.xml";
            if (this.dlgSave.ShowDialog() == DialogResult.OK)
            {
                this.DataFileName = this.dlgSave.FileName;
                this.btnSave.PerformClick();
            }
        }

        /// <summary>
        /// Overwrites the selected node's text and all five Tag fields. The duplicate-ID check is
        /// skipped when the typed ID equals the node's own. For example, with the node holding "10"
        /// and txtID "10", IsSelectedNode returns true and the update goes through. A root updated
        /// here gains a Tag, but it is still displayed with empty fields and saved with Text only.
        /// </summary>
        private void btnUpdata_Click(object sender, EventArgs e)
        {
            if (this.tvMainMenu.SelectedNode == null)
            {
                MessageBox.Show("请选择节点", "提示");
            }
            else if (this.txtID.Text.Trim() == string.Empty)
            {
                MessageBox.Show("ID值不能为空，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtID.Focus();
            }
            else if (!this.IsSelectedNode(this.txtID.Text) && this.CheckID(this.tvMainMenu.Nodes, this.txtID.Text))
            {
                MessageBox.Show("该ID已经存在，请重新输入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.txtID.Focus();
                this.txtID.SelectAll();
            }
            else
            {
                this.tvMainMenu.SelectedNode.Text = this.txtText.Text;
                this.tvMainMenu.SelectedNode.Tag = this.txtID.Text + "|" + this.txtTarget.Text + "|" + this.txtURL.Text + "|" + this.txtMeth.Text + "|" + this.txtTooltip.Text;
            }
        }

        /// <summary>
        /// Searches the whole tree depth-first for a node whose first Tag field, trimmed, equals
        /// the trimmed ID, and returns true on the first match. Nodes without a Tag, such as roots,
        /// are skipped, but their children are still searched.
        /// </summary>
        private bool CheckID(TreeNodeCollection treenodes, string ID)
        {
            foreach (TreeNode node in treenodes)
            {
                if (node.Tag != null)
                {
                    string[] fields = node.Tag.ToString().Split(new char[] { '|' });
                    if ((fields.Length > 0) && (fields[0].ToString().Trim() == ID.Trim()))
                    {
                        return true;
                    }
                }
                if (node.Nodes.Count > 0)
                {
                    if (this.CheckID(node.Nodes, ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Releases the component container when disposing managed resources, then lets the base
        /// form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls and wires the tree's AfterSelect and KeyDown events, each button's
        /// Click and the form's Load. It also makes btnOk and btnCancel the Accept and Cancel
        /// buttons, and their OK and Cancel results are what close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvMainMenu = new TreeView();
            this.groupBox1 = new GroupBox();
            this.label6 = new Label();
            this.txtTooltip = new TextBox();
            this.label5 = new Label();
            this.txtMeth = new TextBox();
            this.btnUpdata = new Button();
            this.btnDelete = new Button();
            this.btnAddChild = new Button();
            this.btnAddRoot = new Button();
            this.label4 = new Label();
            this.txtURL = new TextBox();
            this.txtTarget = new TextBox();
            this.label3 = new Label();
            this.txtID = new TextBox();
            this.label2 = new Label();
            this.txtText = new TextBox();
            this.label1 = new Label();
            this.btnOpen = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.openFileDlg = new OpenFileDialog();
            this.dlgSave = new SaveFileDialog();
            this.btnSave = new Button();
            this.btnSaveAs = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.tvMainMenu.BorderStyle = BorderStyle.FixedSingle;
            this.tvMainMenu.HideSelection = false;
            this.tvMainMenu.ImageIndex = -1;
            this.tvMainMenu.Location = new Point(7, 7);
            this.tvMainMenu.Name = "tvMainMenu";
            this.tvMainMenu.SelectedImageIndex = -1;
            this.tvMainMenu.Size = new Size(200, 209);
            this.tvMainMenu.TabIndex = 0;
            this.tvMainMenu.KeyDown += new KeyEventHandler(this.tvMainMenu_KeyDown);
            this.tvMainMenu.AfterSelect += new TreeViewEventHandler(this.tvMainMenu_AfterSelect);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtTooltip);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtMeth);
            this.groupBox1.Controls.Add(this.btnUpdata);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.btnAddChild);
            this.groupBox1.Controls.Add(this.btnAddRoot);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtURL);
            this.groupBox1.Controls.Add(this.txtTarget);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtID);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtText);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(213, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(235, 265);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "节点属性(&T)";
            this.label5.ImageAlign = ContentAlignment.MiddleRight;
            this.label5.Location = new Point(8, 126);
            this.label5.Name = "label5";
            this.label5.Size = new Size(57, 30);
            this.label5.TabIndex = 15;
            this.label5.Text = "Open Method：";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            this.txtMeth.BorderStyle = BorderStyle.FixedSingle;
            this.txtMeth.Location = new Point(80, 134);
            this.txtMeth.Name = "txtMeth";
            this.txtMeth.Size = new Size(134, 20);
            this.txtMeth.TabIndex = 14;
            this.txtMeth.Text = "";
            this.txtMeth.WordWrap = false;
            this.btnUpdata.FlatStyle = FlatStyle.Flat;
            this.btnUpdata.Location = new Point(88, 192);
            this.btnUpdata.Name = "btnUpdata";
            this.btnUpdata.Size = new Size(69, 24);
            this.btnUpdata.TabIndex = 13;
            this.btnUpdata.Text = "&Update";
            this.btnUpdata.TextAlign = ContentAlignment.TopCenter;
            this.btnUpdata.Click += new EventHandler(this.btnUpdata_Click);
            this.btnDelete.FlatStyle = FlatStyle.Flat;
            this.btnDelete.Location = new Point(160, 224);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(64, 24);
            this.btnDelete.TabIndex = 12;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.TextAlign = ContentAlignment.TopCenter;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnAddChild.FlatStyle = FlatStyle.Flat;
            this.btnAddChild.Location = new Point(88, 224);
            this.btnAddChild.Name = "btnAddChild";
            this.btnAddChild.Size = new Size(64, 24);
            this.btnAddChild.TabIndex = 11;
            this.btnAddChild.Text = "Add &Child";
            this.btnAddChild.TextAlign = ContentAlignment.TopCenter;
            this.btnAddChild.Click += new EventHandler(this.btnAddChild_Click);
            this.btnAddRoot.FlatStyle = FlatStyle.Flat;
            this.btnAddRoot.Location = new Point(8, 224);
            this.btnAddRoot.Name = "btnAddRoot";
            this.btnAddRoot.Size = new Size(72, 24);
            this.btnAddRoot.TabIndex = 10;
            this.btnAddRoot.Text = "Add &Root";
            this.btnAddRoot.TextAlign = ContentAlignment.TopCenter;
            this.btnAddRoot.Click += new EventHandler(this.btnAddRoot_Click);
            this.label4.AutoSize = true;
            this.label4.Location = new Point(24, 104);
            this.label4.Name = "label4";
            this.label4.Size = new Size(39, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = "URL：";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.txtURL.BorderStyle = BorderStyle.FixedSingle;
            this.txtURL.Location = new Point(80, 104);
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new Size(134, 20);
            this.txtURL.TabIndex = 8;
            this.txtURL.Text = "";
            this.txtURL.WordWrap = false;
            this.txtTarget.BorderStyle = BorderStyle.FixedSingle;
            this.txtTarget.Location = new Point(80, 76);
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new Size(134, 20);
            this.txtTarget.TabIndex = 7;
            this.txtTarget.Text = "";
            this.txtTarget.WordWrap = false;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(16, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(49, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Target：";
            this.txtID.BorderStyle = BorderStyle.FixedSingle;
            this.txtID.Location = new Point(80, 46);
            this.txtID.Name = "txtID";
            this.txtID.Size = new Size(134, 20);
            this.txtID.TabIndex = 5;
            this.txtID.Text = "";
            this.txtID.WordWrap = false;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(32, 45);
            this.label2.Name = "label2";
            this.label2.Size = new Size(28, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "ID：";
            this.txtText.BorderStyle = BorderStyle.FixedSingle;
            this.txtText.Location = new Point(80, 17);
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(134, 20);
            this.txtText.TabIndex = 3;
            this.txtText.Text = "";
            this.txtText.WordWrap = false;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(24, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(39, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Text：";
            this.btnOpen.FlatStyle = FlatStyle.Flat;
            this.btnOpen.Location = new Point(7, 227);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(200, 25);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "从文件加载(&O)...";
            this.btnOpen.TextAlign = ContentAlignment.TopCenter;
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Location = new Point(240, 280);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 27);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "确定(&K)";
            this.btnOk.TextAlign = ContentAlignment.TopCenter;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(352, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.TextAlign = ContentAlignment.TopCenter;
            this.dlgSave.DereferenceLinks = false;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Location = new Point(8, 258);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(200, 25);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "保存文件(&S)...";
            this.btnSave.TextAlign = ContentAlignment.TopCenter;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnSaveAs.FlatStyle = FlatStyle.Flat;
            this.btnSaveAs.Location = new Point(8, 288);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new Size(200, 25);
            this.btnSaveAs.TabIndex = 7;
            this.btnSaveAs.Text = "文件另存为(&A)...";
            this.btnSaveAs.TextAlign = ContentAlignment.TopCenter;
            this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
            this.txtTooltip.BorderStyle = BorderStyle.FixedSingle;
            this.txtTooltip.Location = new Point(80, 162);
            this.txtTooltip.Name = "txtTooltip";
            this.txtTooltip.Size = new Size(134, 20);
            this.txtTooltip.TabIndex = 16;
            this.txtTooltip.Text = "";
            this.txtTooltip.WordWrap = false;
            this.label6.Location = new Point(8, 168);
            this.label6.Name = "label6";
            this.label6.Size = new Size(64, 16);
            this.label6.TabIndex = 17;
            this.label6.Text = "ToolTip：";
            this.AcceptButton = this.btnOk;
            this.AutoScale = false;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(458, 319);
            this.Controls.Add(this.btnSaveAs);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tvMainMenu);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainMenuEditor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "主菜单生成器";
            this.Load += new EventHandler(this.MainMenuEditor_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true when the selected node's own first Tag field matches sID, so
        /// btnUpdata_Click does not report a node as a duplicate of itself. With no selection or no
        /// Tag, it returns false.
        /// </summary>
        private bool IsSelectedNode(string sID)
        {
            if ((this.tvMainMenu.SelectedNode == null) || (this.tvMainMenu.SelectedNode.Tag == null))
            {
                return false;
            }
            string[] fields = this.tvMainMenu.SelectedNode.Tag.ToString().Split(new char[] { '|' });
            // Both IDs are trimmed, as CheckID trims them, so extra spaces still match the node.
            return ((fields.Length > 0) && (fields[0].Trim() == sID.Trim()));
        }

        /// <summary>
        /// With a null DataXML the tree stays empty. Malformed XML is swallowed and also leaves the
        /// tree empty, so the dialog opens blank instead of failing.
        /// </summary>
        private void MainMenuEditor_Load(object sender, EventArgs e)
        {
            if (this.DataXML != null)
            {
                XmlDocument xmlDom = new XmlDocument();
                try
                {
                    xmlDom.LoadXml(this.DataXML);
                }
                catch
                {
                    xmlDom = null;
                }
                if (xmlDom != null)
                {
                    this.OpenData(xmlDom);
                }
            }
        }

        /// <summary>
        /// Each child of the document element becomes a root holding only its Text attribute, and
        /// AddSubNode fills in everything below it. Nodes are appended to the existing tree, which
        /// is why btnOpen_Click clears the tree first.
        /// </summary>
        private void OpenData(XmlDocument xmlDom)
        {
            for (int i = 0; i < xmlDom.DocumentElement.ChildNodes.Count; i++)
            {
                TreeNode treenode = new TreeNode {
                    Text = xmlDom.DocumentElement.ChildNodes[i].Attributes["Text"].Value
                };
                this.tvMainMenu.Nodes.Add(treenode);
                if (xmlDom.DocumentElement.ChildNodes[i].HasChildNodes)
                {
                    this.AddSubNode(xmlDom.DocumentElement.ChildNodes[i], treenode);
                }
            }
        }

        /// <summary>
        /// Copies the selected node into the text boxes, trimming each field. Roots have no fields,
        /// so their boxes are cleared. Nested nodes come only from AddChild, AddSubNode and Update,
        /// and each of these gives them a five-field Tag.
        /// </summary>
        private void tvMainMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.txtText.Text = this.tvMainMenu.SelectedNode.Text;
            if (this.tvMainMenu.SelectedNode.Parent == null)
            {
                this.txtID.Clear();
                this.txtTarget.Clear();
                this.txtURL.Clear();
                this.txtMeth.Clear();
                this.txtTooltip.Clear();
            }
            else
            {
                string[] fields = this.tvMainMenu.SelectedNode.Tag.ToString().Split(new char[] { '|' });
                this.txtID.Text = fields[0].ToString().Trim();
                this.txtTarget.Text = fields[1].ToString().Trim();
                this.txtURL.Text = fields[2].ToString().Trim();
                this.txtMeth.Text = fields[3].ToString().Trim();
                this.txtTooltip.Text = fields[4].ToString().Trim();
            }
        }

        /// <summary>
        /// Mirrors AddSubNode. Each child of treenode becomes a MenuItem with Text plus ID, Target,
        /// URL, Method and ToolTip, taken by position from its Tag and trimmed, and the method
        /// recurses into every child. ToolTip is written even when empty.
        /// </summary>
        private void SaveSubNode(XmlNode xmlnode, TreeNode treenode)
        {
            for (int i = 0; i < treenode.Nodes.Count; i++)
            {
                XmlNode newChild = xmlnode.OwnerDocument.CreateElement("MenuItem");
                string[] fields = treenode.Nodes[i].Tag.ToString().Split(new char[] { '|' });
                XmlAttribute attribute = xmlnode.OwnerDocument.CreateAttribute("Text");
                attribute.Value = treenode.Nodes[i].Text;
                newChild.Attributes.Append(attribute);
                attribute = xmlnode.OwnerDocument.CreateAttribute("ID");
                attribute.Value = fields[0].ToString().Trim();
                newChild.Attributes.Append(attribute);
                attribute = xmlnode.OwnerDocument.CreateAttribute("Target");
                attribute.Value = fields[1].ToString().Trim();
                newChild.Attributes.Append(attribute);
                attribute = xmlnode.OwnerDocument.CreateAttribute("URL");
                attribute.Value = fields[2].ToString().Trim();
                newChild.Attributes.Append(attribute);
                attribute = xmlnode.OwnerDocument.CreateAttribute("Method");
                attribute.Value = fields[3].ToString().Trim();
                newChild.Attributes.Append(attribute);
                attribute = xmlnode.OwnerDocument.CreateAttribute("ToolTip");
                attribute.Value = fields[4].ToString().Trim();
                newChild.Attributes.Append(attribute);
                if (treenode.Nodes.Count > 0)
                {
                    this.SaveSubNode(newChild, treenode.Nodes[i]);
                }
                // Each child is appended after its own subtree is built, and the children are
                // appended in loop order, so document order matches tree order.
                xmlnode.AppendChild(newChild);
            }
        }

        /// <summary>
        /// Only the Delete key is handled; other keys keep the TreeView's default behaviour.
        /// </summary>
        private void tvMainMenu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.btnDelete.PerformClick();
            }
        }
    }
}
