/*
 * Drives the design-time editors of the web controls through the tests' PropertyGrid helper. Each
 * test opens an editor on a control property, works the form's named buttons, text boxes and tree,
 * then checks the value the editor returns. The toolbar, tree view and main menu editors are
 * checked for add, update and delete, for opening and saving XML files, and for cancel returning
 * the property unchanged. Outline reduces returned XML to Text#ID pairs with nested brackets, so
 * one string captures the structure. Further tests cover the lookup column collection editor,
 * CheckFieldConverter, and the DesignerAttribute on four controls.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Kingdee.ERP.Web.UI.WebControls;
using Xunit;

namespace WebControls.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Sets the Text of the named TextBox on the form. The editor reads it on the next button
        /// click.
        /// </summary>
        private static void Type(Form form, string box, string text)
        {
            PropertyGrid.Find<TextBox>(form, box).Text = text;
        }

        /// <summary>
        /// Returns a random, unused .xml path in the temp folder. When text is given, the file is
        /// written first; with null only the path is returned, so Save As can create the file.
        /// </summary>
        private static string TempFile(string text = null)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            if (text != null) File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Loads the file and returns the root's OuterXml, so quoting and attribute order are
        /// compared as the DOM writes them.
        /// </summary>
        private static string Saved(string path)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(path);
            return document.DocumentElement.OuterXml;
        }

        [Fact]
        public void ToolBarEditorAddsUpdatesAndDeletesItemsAndCancelKeepsTheControlsXml()
        {
            KDToolBar bar = new KDToolBar();
            // Two top-level items, Save and Old, in single-quoted attributes. The expected result
            // below is in double quotes, so it is checked after the editor has rebuilt the XML.
            bar.DataXML = "<ToolBarData><MenuItem Text='Save' ID='save' Src='s.gif' Disable='False' Hide='False' ToolTip='' /><MenuItem Text='Old' ID='old' Src='o.gif' Disable='False' Hide='False' ToolTip='' /></ToolBarData>";
            object edited = PropertyGrid.Edit(bar, "DataXML", form =>
            {
                TreeView tree = PropertyGrid.Find<TreeView>(form, "tvToolBar");
                Assert.Equal(2, tree.Nodes.Count);
                // Nodes[1] is Old. Removing it leaves Save as the only node, at index 0.
                tree.SelectedNode = tree.Nodes[1];
                PropertyGrid.Click(form, "btnDelete");
                tree.SelectedNode = tree.Nodes[0];
                // Update changes only Text. ID save and Src s.gif stay, as the expected XML shows.
                Type(form, "txtText", "Store");
                PropertyGrid.Click(form, "btnUpdate");
                // Add button uses the current box values for a new top-level item, which becomes
                // Nodes[1].
                Type(form, "txtText", "Print"); Type(form, "txtID", "print"); Type(form, "txtSrc", "p.gif");
                PropertyGrid.Click(form, "btnAddButton");
                tree.SelectedNode = tree.Nodes[1];
                // Src is left empty, and the expected child has no Src attribute at all.
                Type(form, "txtText", "Preview"); Type(form, "txtID", "preview"); Type(form, "txtSrc", "");
                // Adding a child under Print also gives Print the attribute SingleMode="false" in
                // the expected XML.
                PropertyGrid.Click(form, "btnAddChild");
                PropertyGrid.Click(form, "btnOk");
            });
            Assert.Equal("<ToolBarData><MenuItem Text=\"Store\" ID=\"save\" Src=\"s.gif\" Disable=\"False\" Hide=\"False\" ToolTip=\"\" />" +
                "<MenuItem Text=\"Print\" ID=\"print\" Src=\"p.gif\" Disable=\"False\" Hide=\"False\" ToolTip=\"\" SingleMode=\"false\">" +
                "<MenuItem Text=\"Preview\" ID=\"preview\" Disable=\"False\" Hide=\"False\" ToolTip=\"\" /></MenuItem></ToolBarData>", edited);

            // A second edit on the same control: a delete and then Cancel.
            object cancelled = PropertyGrid.Edit(bar, "DataXML", form =>
            {
                PropertyGrid.Click(form, "btnDelete");
                PropertyGrid.Click(form, "btnCancel");
            });
            // After Cancel the editor returns exactly what DataXML holds, so the delete does not
            // show.
            Assert.Equal(bar.DataXML, cancelled);
        }

        /// <summary>Opens a file that is not XML (ignored), then <paramref name="opened"/> with Open, and writes it to a new file with Save As.</summary>
        private static string OpenAndSaveAs(Form form, string opened)
        {
            // Opened first with no text, so the Save As below creates it.
            string saved = TempFile();
            // Each Answer is set just before the click whose file dialog it answers.
            PropertyGrid.Answer("Open", TempFile("<ToolBarData>"));
            PropertyGrid.Click(form, "btnOpen");
            PropertyGrid.Answer("Open", opened);
            PropertyGrid.Click(form, "btnOpen");
            PropertyGrid.Answer("Save", saved);
            PropertyGrid.Click(form, "btnSaveAs");
            return saved;
        }

        /// <summary>Opens a file, saves it elsewhere with Save As, then cancels: the editor answers the control's own DataXML.</summary>
        private static void AssertOpenSaveAsThenCancel(object control, string opened, string savedOutline)
        {
            // Assigned inside the callback, so the path can be read once Edit returns.
            string saved = null;
            object cancelled = PropertyGrid.Edit(control, "DataXML", form =>
            {
                saved = OpenAndSaveAs(form, opened);
                PropertyGrid.Click(form, "btnCancel");
            });
            // control is typed object, so DataXML is read through TypeDescriptor. The same check
            // then serves KDTreeView and KDMainMenu.
            Assert.Equal(System.ComponentModel.TypeDescriptor.GetProperties(control)["DataXML"].GetValue(control), cancelled);
            // The file written by Save As must hold the opened file's items, even though the edit
            // itself was cancelled.
            Assert.Equal(savedOutline, Outline(File.ReadAllText(saved)));
        }

        /// <summary>Each element's Text and ID, nested in brackets.</summary>
        private static string Outline(string xml)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.LoadXml(xml);
            return Outline(document.DocumentElement);
        }

        /// <summary>
        /// Walks child nodes in order. For each it writes the Text value, then #ID if there is an
        /// ID attribute, then the children's outline in brackets, with a space between siblings.
        /// Each child must have a Text attribute; a child without one, or a node without attributes
        /// such as a comment, makes this throw. Example: &lt;MenuItem Text='Root'
        /// ID='r'&gt;&lt;MenuItem Text='A'/&gt;&lt;/MenuItem&gt; gives Root#r[A].
        /// </summary>
        private static string Outline(System.Xml.XmlNode node)
        {
            string text = "";
            foreach (System.Xml.XmlNode child in node.ChildNodes)
            {
                System.Xml.XmlAttribute id = child.Attributes["ID"];
                text += child.Attributes["Text"].Value + (id == null ? "" : "#" + id.Value) + (child.HasChildNodes ? "[" + Outline(child) + "]" : "") + " ";
            }
            // Trim drops the space written after the last sibling.
            return text.Trim();
        }

        [Fact]
        public void TreeViewEditorAddsUpdatesDeletesOpensAndSaves()
        {
            KDTreeView tree = new KDTreeView();
            tree.DataXML = "<ToolBarData><MenuItem Text='Root' ID='r'><MenuItem Text='Gone' ID='g' /></MenuItem></ToolBarData>";
            // The file has a comment and whitespace between elements. The outline expected from
            // the saved copy is File#f[Leaf#l], which Outline can only build if the comment was
            // not written back.
            string opened = TempFile("<ToolBarData><!-- menu --><MenuItem Text='File' ID='f' Src='f.gif'><MenuItem Text='Leaf' ID='l' /> </MenuItem></ToolBarData>");
            object edited = PropertyGrid.Edit(tree, "DataXML", form =>
            {
                TreeView view = PropertyGrid.Find<TreeView>(form, "tvTreeView");
                // Selects Gone, the only child of Root.
                view.SelectedNode = view.Nodes[0].Nodes[0];
                PropertyGrid.Click(form, "btnDelete");
                view.SelectedNode = view.Nodes[0];
                Type(form, "txtText", "Top");
                // The tree editor's update button is named btnUpdata.
                PropertyGrid.Click(form, "btnUpdata");
                Type(form, "txtText", "Second"); Type(form, "txtID", "s");
                // Add root adds Second at the top level, so it becomes Nodes[1], next to Root.
                PropertyGrid.Click(form, "btnAddRoot");
                view.SelectedNode = view.Nodes[1];
                Type(form, "txtText", "Inner"); Type(form, "txtID", "i");
                PropertyGrid.Click(form, "btnAddChild");
                PropertyGrid.Click(form, "btnOk");
            });
            // Top keeps Root's ID r. Gone is gone, and Inner sits under Second.
            Assert.Equal("Top#r Second#s[Inner#i]", Outline((string)edited));

            AssertOpenSaveAsThenCancel(tree, opened, "File#f[Leaf#l]");
        }

        [Fact]
        public void MainMenuEditorAddsUpdatesDeletesOpensAndSaves()
        {
            KDMainMenu menu = new KDMainMenu();
            menu.DataXML = "<MainMenuData><MenuItem Text='Sales'><MenuItem Text='Orders' ID='o' Target='' URL='o.aspx' Method='' /><MenuItem Text='Gone' ID='g' Target='' URL='' Method='' /></MenuItem></MainMenuData>";
            string opened = TempFile("<MainMenuData><MenuItem Text='Stock'><MenuItem Text='Items' ID='i' Target='' URL='i.aspx' Method='' /></MenuItem></MainMenuData>");
            object edited = PropertyGrid.Edit(menu, "DataXML", form =>
            {
                TreeView view = PropertyGrid.Find<TreeView>(form, "tvMainMenu");
                // Selects Gone, the second child of Sales.
                view.SelectedNode = view.Nodes[0].Nodes[1];
                // Unlike the tree view test, this delete has an answer of Yes set before the
                // click.
                PropertyGrid.Answer("Yes");
                PropertyGrid.Click(form, "btnDelete");
                view.SelectedNode = view.Nodes[0].Nodes[0];
                Type(form, "txtText", "Orders list");
                PropertyGrid.Click(form, "btnUpdata");
                Type(form, "txtText", "Reports");
                PropertyGrid.Click(form, "btnAddRoot");
                view.SelectedNode = view.Nodes[1];
                Type(form, "txtText", "Daily"); Type(form, "txtID", "d");
                PropertyGrid.Click(form, "btnAddChild");
                PropertyGrid.Click(form, "btnOk");
            });
            // Sales has no ID attribute, so its outline has no #. Orders list keeps ID o.
            Assert.Equal("Sales[Orders list#o] Reports[Daily#d]", Outline((string)edited));

            AssertOpenSaveAsThenCancel(menu, opened, "Stock[Items#i]");
        }

        [Fact]
        public void ToolBarEditorOpensAndSavesXmlFiles()
        {
            string opened = TempFile("<ToolBarData><MenuItem Text='Open' ID='open' Src='o.gif' Disable='False' Hide='False' ToolTip='tip' /></ToolBarData>");
            string saved = null;
            KDToolBar bar = new KDToolBar();
            object edited = PropertyGrid.Edit(bar, "DataXML", form =>
            {
                // The first file opened is not XML, so only the second one decides the toolbar
                // content.
                saved = OpenAndSaveAs(form, opened);
                PropertyGrid.Click(form, "btnOk");
            });
            string expected = "<ToolBarData><MenuItem Text=\"Open\" ID=\"open\" Src=\"o.gif\" Disable=\"False\" Hide=\"False\" ToolTip=\"tip\" /></ToolBarData>";
            // The returned value and the saved file must both equal the opened toolbar, with
            // ToolTip tip kept.
            Assert.Equal(expected, edited);
            Assert.Equal(expected, Saved(saved));
        }

        [Fact]
        public void ColumnCollectionEditorAddsLookUpColumns()
        {
            WebControls.LookupData.LookUpData lookup = new WebControls.LookupData.LookUpData();
            PropertyGrid.Edit(lookup, "Columns", form =>
            {
                PropertyGrid.Click(form, "Add");
                // The fully qualified name picks the Windows Forms grid inside the collection
                // editor form, since plain PropertyGrid here is the tests' helper. The new column
                // is its SelectedObject after Add.
                System.Windows.Forms.PropertyGrid grid = PropertyGrid.Descendants(form).OfType<System.Windows.Forms.PropertyGrid>().First();
                WebControls.LookupData.Column column = (WebControls.LookupData.Column)grid.SelectedObject;
                column.HeaderText = "Code";
                column.ColumnType = WebControls.LookupData.ColumnType.Key;
                // Changes made on the grid's selected object must still be present after OK.
                PropertyGrid.Click(form, "OK");
            });
            WebControls.LookupData.Column added = Assert.IsType<WebControls.LookupData.Column>(Assert.Single(lookup.Columns));
            Assert.Equal("Code", added.HeaderText);
            Assert.Equal(WebControls.LookupData.ColumnType.Key, added.ColumnType);
        }

        [Fact]
        public void CheckFieldConverterOffersTheFieldsOfTheTextFormat()
        {
            KDF7Selector selector = new KDF7Selector();
            selector.TextFormat = "Name+Code";
            System.ComponentModel.ITypeDescriptorContext context = PropertyGrid.Context(selector, "CheckField");
            CheckFieldConverter converter = new CheckFieldConverter();
            // Standard values are offered but not exclusive, so a value that is not in the list
            // can still be typed.
            Assert.True(converter.GetStandardValuesSupported(context));
            Assert.False(converter.GetStandardValuesExclusive(context));
            // The fields come from TextFormat split at +. The asserted order is Code, Name, not
            // the order they have in the format.
            Assert.Equal(new object[] { "Code", "Name" }, converter.GetStandardValues(context).Cast<object>().ToArray());
        }

        [Fact]
        public void DesignersAreNamedByTheirControls()
        {
            Assert.Equal(typeof(Kingdee.ERP.Web.UI.WebControls.Design.LedgerDesigner).AssemblyQualifiedName, Designer(typeof(KDLedger)));
            Assert.Equal(typeof(XGridControlDesigner).AssemblyQualifiedName, Designer(typeof(KDXGrid)));
            Assert.Equal(typeof(DropDownListControlDesigner).AssemblyQualifiedName, Designer(typeof(KDDropDownList)));
            Assert.Equal(typeof(KDF7SelectorControlDesigner).AssemblyQualifiedName, Designer(typeof(KDF7Selector)));
        }

        private static string Designer(System.Type control)
        {
            // Reads only attributes declared on the type itself, since inherit is false, and takes
            // the first one. A type with no DesignerAttribute makes the [0] index throw.
            return ((System.ComponentModel.DesignerAttribute)control.GetCustomAttributes(typeof(System.ComponentModel.DesignerAttribute), false)[0]).DesignerTypeName;
        }
    }
}
