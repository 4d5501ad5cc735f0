/*
 * A lookup box for ASP.NET pages: a key text box, a value text box and a "..." button, with a
 * paged grid that pops up under them. Pressing the button selects from the bound data source and
 * looks for the row whose key field equals the typed key. On a match the value box is filled;
 * otherwise both boxes are cleared, a hidden flag becomes "true" and the grid is bound to all
 * rows. While the flag is "true" the grid is rendered. Clicking a row sends its index through a
 * client callback, and the row's first two cells are copied back into the two boxes.
 */
namespace WebControls.LookupData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Callbacks arrive in two steps: ASP.NET calls RaiseCallbackEvent, which stores the argument,
    /// then GetCallbackResult, which reads it. INamingContainer places the children's client IDs
    /// under this control's ClientID, and the generated script looks elements up by those IDs.
    /// </summary>
    [
    ParseChildren(ChildrenAsProperties = true),
    DefaultProperty("Key"),
    ToolboxData("<{0}:LookUpData runat=server></{0}:LookUpData>"),
    ToolboxBitmap(typeof(TextBox))
    ]
    public class LookUpData : DataBoundControl, ICallbackEventHandler, INamingContainer
    {
        /// <summary>
        /// All five stay null until CreateChildControls runs, which is why Key and Value return
        /// null before then.
        /// </summary>
        private TextBox keyControl = null;
        private TextBox valueControl = null;
        private Button searchControl = null;
        private GridView gridViewControl = null;
        private HiddenField hiddenFieldControl = null;

        /// <summary>
        /// Holds the callback argument between RaiseCallbackEvent and GetCallbackResult. It is a
        /// grid row index as text, or empty when the pop-up is left with the mouse.
        /// </summary>
        private string eventArgument;

        public LookUpData()
        {
        }

        private DataControlFieldCollection columns;

        [
        PersistenceMode(PersistenceMode.InnerProperty),
        Category("Columns"),
        DefaultValue((string)null),
        Editor(typeof(ColumnCollectionEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public virtual DataControlFieldCollection Columns
        {
            get
            {
                // The backing field is created on first access, so code that must not create it
                // checks the field instead of the property.
                if (columns == null)
                {
                    columns = new DataControlFieldCollection();
                    columns.FieldsChanged += new EventHandler(OnFieldsChanged);
                    // If view state tracking has already begun, the new collection must track too,
                    // or changes made after that point would not be saved.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)columns).TrackViewState();
                    }
                }
                return columns;
            }
        }

        private void OnFieldsChanged(object sender, EventArgs e)
        {
            // Fields changing before initialization need no rebind; after it, the next
            // data-binding pass runs again.
            if (Initialized)
            {
                RequiresDataBinding = true;
            }
        }

        [Browsable(false), ReadOnly(true)]
        public string Key
        {
            get
            {
                // Reads the live text box, so the value is whatever was typed or posted back, not
                // anything held in view state.
                if (keyControl != null) return keyControl.Text;
                else
                    return null;
            }
        }

        [DefaultValue(40)]
        [Category("Appearance")]
        public short KeyControlWidth
        {
            get
            {
                // A width that was never set falls back to 40 pixels; CreateChildControls gives
                // the key box this width.
                if (ViewState["KeyControlWidth"] == null) return 40;
                else
                    return (short)ViewState["KeyControlWidth"];
            }
            set
            {
                ViewState["KeyControlWidth"] = value;
                // Before the child controls exist only view state is updated; CreateChildControls
                // applies it.
                if (keyControl != null) keyControl.Width = Unit.Pixel(value);
            }
        }

        [Browsable(false), ReadOnly(true)]
        public string Value
        {
            get
            {
                if (valueControl != null) return valueControl.Text;
                else
                    return null;
            }
        }

        [DefaultValue(80)]
        [Category("Appearance")]
        public short ValueControlWidth
        {
            get
            {
                // Same scheme as KeyControlWidth, with an unset width falling back to 80 pixels.
                if (ViewState["ValueControlWidth"] == null) return 80;
                else
                    return (short)ViewState["ValueControlWidth"];
            }
            set
            {
                ViewState["ValueControlWidth"] = value;
                if (valueControl != null) valueControl.Width = Unit.Pixel(value);
            }
        }

        void searchControl_Click(object sender, EventArgs e)
        {
            // The select is asynchronous in form; the rows arrive in DataSourceCallback, which
            // decides between filling the value box and showing the grid.
            DataSourceView dtv = GetData();
            dtv.Select(new DataSourceSelectArguments(), DataSourceCallback);
        }

        public override object DataSource
        {
            get
            {
                // Whatever is assigned is kept in view state, so it must be a value view state can
                // persist across postbacks.
                return ViewState["DataSource"];
            }
            set
            {
                ViewState["DataSource"] = value;
            }
        }

        /// <summary>
        /// Does nothing unless data, a Key column and a Value column all exist. Example: with key
        /// box "A7" and a row whose key field is "A7" and value field is "Widget", the value box
        /// becomes "Widget" and the flag is "false". With no such row, both boxes are emptied, the
        /// flag becomes "true" and the grid shows every row.
        /// </summary>
        private void DataSourceCallback(IEnumerable data)
        {
            string keyHeader = GetKeyHeaderText();
            string valueHeader = GetValueHeaderText();

            if (data != null && keyHeader != null && valueHeader != null)
            {
                bool founded = false;

                foreach (object item in data)
                {
                    // The header text of the Key and Value columns doubles as the field name
                    // looked up on each row, so it must match a column of the data. Items that are
                    // not DataRowView are skipped.
                    DataRowView obj = item as DataRowView;
                    // Rows are compared as strings, and the first match wins.
                    if (obj != null && obj[keyHeader].ToString() == keyControl.Text)
                    {
                        valueControl.Text = obj[valueHeader].ToString();
                        founded = true;
                        break;
                    }
                }

                // Clearing the boxes here means a later page change searches with an empty key.
                // The grid then shows again unless some row's key field is itself empty.
                if (!founded)
                {
                    ClearControls();
                    hiddenFieldControl.Value = "true";
                    gridViewControl.DataSource = data;
                    gridViewControl.DataBind();
                }
                else
                {
                    hiddenFieldControl.Value = "false";
                    gridViewControl.DataSource = null;
                }
                // Focus goes back to the key box in both branches, so the user can type again at
                // once.
                keyControl.Focus();
            }
        }

        /// <summary>
        /// Gives each data row client handlers: a blue/black hover color, a hand cursor and a click
        /// that starts the callback.
        /// </summary>
        private void gridViewControl_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            ClientScriptManager cs = Page.ClientScript;
            // The argument passed is the row's index within the current grid page.
            // GetCallbackResult uses it to index the grid's Rows.
            String js = cs.GetCallbackEventReference(this, String.Concat(e.Row.RowIndex),
                String.Concat("function ReceiveServerData(arg, context){",
                    " var argArray = arg.split('0$0');",
                    " if(argArray.length == 2){document.getElementById('", keyControl.ClientID, "').value = argArray[0];",
                    " document.getElementById('", valueControl.ClientID, "').value = argArray[1];",
                    " } document.getElementById('div", ClientID, "').style.display = 'none';",
                    " document.getElementById('", hiddenFieldControl.ClientID, "').value = 'false';",
                    " } "), "null", true);
 
            // Header, footer and pager rows also reach this handler, but only data rows get the
            // handlers, so clicking a header starts no callback.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "this.style.color = '" + ColorTranslator.ToHtml(Color.Blue) + "'");
                e.Row.Attributes.Add("onmouseout", ("this.style.color = '" + ColorTranslator.ToHtml(Color.Black) + "'"));
                e.Row.Attributes["onclick"] = js;
                e.Row.Style.Add(HtmlTextWriterStyle.Cursor, "hand");
            }
        }

        /// <summary>
        /// Returns the header of the first Column marked Key; later Key columns are ignored. Every
        /// field in the collection must be a Column, since the loop casts each one.
        /// </summary>
        private string GetKeyHeaderText()
        {
            if (columns != null)
            {
                foreach (Column c in Columns)
                {
                    if (c.ColumnType == ColumnType.Key)
                    {
                        return c.HeaderText;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetKeyHeaderText, for the first Column marked Value.
        /// </summary>
        private string GetValueHeaderText()
        {
            if (columns != null)
            {
                foreach (Column c in Columns)
                {
                    if (c.ColumnType == ColumnType.Value)
                    {
                        return c.HeaderText;
                    }
                }
            }
            return null;
        }

        private void ClearControls()
        {
            keyControl.Text = string.Empty;
            valueControl.Text = string.Empty;
        }

        public override ControlCollection Controls
        {
            get
            {
                // Ensures the child fields are set before anyone enumerates or adds to the
                // collection.
                EnsureChildControls();
                return base.Controls;
            }
        }

        /// <summary>
        /// Builds the children in a fixed order: key box, value box, button, grid and hidden flag.
        /// RenderContents draws them by field, so the order here affects only the Controls
        /// collection.
        /// </summary>
        protected override void CreateChildControls()
        {
            keyControl = new TextBox();
            keyControl.Width = Unit.Pixel(KeyControlWidth);
            Controls.Add(keyControl);

            valueControl = new TextBox();
            valueControl.Width = Unit.Pixel(ValueControlWidth);
            Controls.Add(valueControl);

            searchControl = new Button();
            searchControl.Click += new EventHandler(searchControl_Click);
            searchControl.Text = "...";
            searchControl.Width = Unit.Pixel(23);
            searchControl.Height = Unit.Pixel(23);
            Controls.Add(searchControl);

            gridViewControl = new GridView();
            gridViewControl.AutoGenerateColumns = false;
            // The grid receives the same Column instances held in Columns, so they also decide the
            // grid's columns and their order.
            if (columns != null)
            {
                foreach (Column c in Columns)
                {
                    gridViewControl.Columns.Add(c);
                }
            }
            // Page changes are handled by gridViewControl_PageIndexChanging, which selects the
            // data again.
            gridViewControl.AllowPaging = true;
            gridViewControl.PageIndexChanging += new GridViewPageEventHandler(gridViewControl_PageIndexChanging);
            gridViewControl.RowDataBound += new GridViewRowEventHandler(gridViewControl_RowDataBound);

            gridViewControl.CellPadding = 3;
            gridViewControl.CellSpacing = 0;
            gridViewControl.BorderWidth = Unit.Pixel(1);
            gridViewControl.BorderColor = Color.FromName("#000000");
            gridViewControl.BorderStyle = BorderStyle.Solid;

            gridViewControl.FooterStyle.BackColor = Color.FromName("#A4DFFC");
            gridViewControl.FooterStyle.ForeColor = Color.FromName("#000000");

            gridViewControl.RowStyle.BackColor = Color.FromName("#EEEEEE");
            gridViewControl.RowStyle.ForeColor = Color.FromName("#000000");

            gridViewControl.AlternatingRowStyle.BackColor = Color.FromName("#DDDDDD");
            gridViewControl.AlternatingRowStyle.ForeColor = Color.FromName("#000000");

            gridViewControl.HeaderStyle.Font.Bold = true;
            gridViewControl.HeaderStyle.BackColor = Color.FromName("#BBBBBB");
            gridViewControl.HeaderStyle.ForeColor = Color.FromName("#000000");
            gridViewControl.PagerStyle.BackColor = Color.FromName("#BBBBBB");
            gridViewControl.PagerStyle.ForeColor = Color.FromName("#000000");

            gridViewControl.HeaderStyle.Height = Unit.Pixel(20);
            Controls.Add(gridViewControl);

            hiddenFieldControl = new HiddenField();
            // "false" keeps the grid hidden until a search fails to match.
            hiddenFieldControl.Value = "false";
            Controls.Add(hiddenFieldControl);
        }

        /// <summary>
        /// Sets the new page before selecting, so DataSourceCallback binds the grid at that page.
        /// </summary>
        void gridViewControl_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gridViewControl.PageIndex = e.NewPageIndex;
            DataSourceView dtv = GetData();
            dtv.Select(new DataSourceSelectArguments(), DataSourceCallback);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The control's own attributes go on the outer table rather than on the control's own
            // tag.
            AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            keyControl.RenderControl(writer);
            valueControl.RenderControl(writer);
            searchControl.RenderControl(writer);
            // The flag goes to the client too, so the row callback's script can reset it there.
            hiddenFieldControl.RenderControl(writer);
            writer.RenderEndTag();
            writer.RenderEndTag();

            // The flag is only "true" after a search without a match; otherwise the grid's row is
            // never written.
            if (hiddenFieldControl.Value == "true")
            {
                ClientScriptManager cs = Page.ClientScript;
                // The argument here is an empty string, so GetCallbackResult returns null. The
                // client script then skips filling the boxes and only hides the div and resets the
                // flag.
                String js = cs.GetCallbackEventReference(this, "''",
                    String.Concat("function ReceiveServerData(arg, context){",
                    " var argArray = arg.split('0$0');",
                    " if(argArray.length == 2){document.getElementById('", keyControl.ClientID, "').value = argArray[0];",
                    " document.getElementById('", valueControl.ClientID, "').value = argArray[1];",
                    " } document.getElementById('div", ClientID, "').style.display = 'none';",
                    " document.getElementById('", hiddenFieldControl.ClientID, "').value = 'false';",
                    " } "), "null", true);
                
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // This id is the one the callback script hides with "div" plus ClientID, so the
                // two must stay in step.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, "div" + this.ClientID);
                StringBuilder sb = new StringBuilder();
                sb.Append("z-index: 100;");
                sb.Append("margin-top: 2px;");
                sb.Append("position: absolute;");
                sb.Append("background-color: #FFFFFF;");
                writer.AddAttribute("style", sb.ToString());
                // Leaving the pop-up with the mouse closes it through the same callback, without
                // choosing a row.
                writer.AddAttribute("onmouseleave", js);
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                gridViewControl.RenderControl(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Takes cells by position, not by Column type: cell 0 goes into the key box and cell 1
        /// into the value box. The Key and Value columns must therefore be the first two grid
        /// columns, in that order. For row 2 with cells "A7" and "Widget", the result is "A7" and
        /// "Widget" joined by "0$0".
        /// </summary>
        public string GetCallbackResult()
        {
            string result = null;
            if (!string.IsNullOrEmpty(eventArgument) || !string.IsNullOrEmpty(eventArgument))
            {
                result = String.Concat(gridViewControl.Rows[int.Parse(eventArgument)].Cells[0].Text,
                "0$0", gridViewControl.Rows[int.Parse(eventArgument)].Cells[1].Text);
            }
            // Resets the server-side flag to match the client script, which sets the hidden field
            // to 'false' as well.
            hiddenFieldControl.Value = "false";
            return result;
        }

        public void RaiseCallbackEvent(string eventArgument)
        {
            this.eventArgument = eventArgument;
        }
    }

    /// <summary>
    /// Lets the designer's collection editor create Column items for the Columns property.
    /// </summary>
    public class ColumnCollectionEditor : CollectionEditor
    {
        public ColumnCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(Column);
        }
    }

    /// <summary>
    /// A BoundField that also records whether it is the key column, the value column or neither.
    /// </summary>
    [
    TypeConverter(typeof(ExpandableObjectConverter))
    ]
    public class Column : BoundField
    {
        private ColumnType columnType;

        public Column()
        {
            // Undefined matches the DefaultValue attribute, so the designer does not persist an
            // unchanged type.
            ColumnType = ColumnType.Undefined;
        }

        /// <summary>
        /// The collection editor lists items by this text, so each column shows its header.
        /// </summary>
        public override string ToString()
        {
            return HeaderText;
        }

        [
        Category("Data"),
        DefaultValue(ColumnType.Undefined),
        NotifyParentProperty(true)
        ]
        public ColumnType ColumnType
        {
            get
            {
                return columnType;
            }
            set
            {
                columnType = value;
            }
        }
    }

    /// <summary>
    /// Only the first Key and the first Value column are used by the lookup; Undefined columns are
    /// just displayed in the grid.
    /// </summary>
    public enum ColumnType
    {
        Key,
        Value,
        Undefined
    }
}
