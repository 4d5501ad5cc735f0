/*
 * A print-layout data holder that renders as a small div bound to kdnote.htc, hidden outside the
 * designer. Callers bind XML into numbered zones or, with a negative index, into one fixed zone,
 * and set the format either through FmtXmlFileName or by assigning FormatXML directly. Render
 * writes everything into hidden fields named with the ClientID: the format, the zone count, each
 * numbered zone's XML and the fixed zone under index -1. Only data bound before Render reaches the
 * page.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Collections;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class KDNote : WebControl
    {
        /// <summary>
        /// May hold an XmlDocument or a string; Render sends a document's InnerXml or the string
        /// itself, and anything else as an empty string.
        /// </summary>
        public object FormatXML;
        private string __Behavior = "Behaviors/";
        private string __fmtXmlFileName = "";
        private object _formatXML = new object();
        /// <summary>
        /// Numbered zones, indexed by the zoneIndex passed to BindData; gaps are filled with empty
        /// documents.
        /// </summary>
        private ArrayList _xmlExtData = new ArrayList();
        /// <summary>
        /// The fixed zone, replaced when BindData gets a negative index.
        /// </summary>
        private XmlDocument _xmlFixData = new XmlDocument();

        public KDNote() : base(HtmlTextWriterTag.Div)
        {
        }

        [Category("Path"), DefaultValue("Behaviors/")]
        public string BehaviorPath
        {
            get
            {
                return this.__Behavior;
            }

            set
            {
                this.__Behavior = value;
            }
        }

        [Description("指定套打格式文件")]
        public string FmtXmlFileName
        {
            get
            {
                return this.__fmtXmlFileName;
            }

            set
            {
                this.__fmtXmlFileName = value;
                // Setting a file name also overwrites FormatXML, discarding any document assigned
                // there before.
                this.FormatXML = this.__fmtXmlFileName;
            }
        }

        /// <summary>
        /// Places xmlData at zoneIndex, or in the fixed zone when the index is negative. It returns
        /// 0, or 2 when the document is empty; both branches overwrite the initial 1, so 1 is never
        /// returned. A null document throws.
        /// </summary>
        public int BindData(int zoneIndex, XmlDocument xmlData)
        {
            int result = 1;
            if (zoneIndex > -1)
            {
                // An index equal to Count appends, and a smaller index replaces that zone.
                if (zoneIndex == this._xmlExtData.Count)
                {
                    this._xmlExtData.Add(xmlData);
                }
                else if (zoneIndex < this._xmlExtData.Count)
                {
                    this._xmlExtData[zoneIndex] = xmlData;
                }
                else
                {
                    // Pads up to the index with one shared empty document. For example, with 1
                    // zone and zoneIndex 3, indexes 1 and 2 get the same empty instance and the
                    // data goes at 3.
                    XmlDocument emptyDocument = new XmlDocument();
                    for (int missing = zoneIndex - this._xmlExtData.Count, i = 0; i < missing; i++)
                    {
                        this._xmlExtData.Add(emptyDocument);
                    }
                    this._xmlExtData.Add(xmlData);
                }
                result = 0;
                if (xmlData.InnerXml == "")
                {
                    result = 2;
                }
            }
            else
            {
                this._xmlFixData = xmlData;
                result = 0;
                if (xmlData.InnerXml == "")
                {
                    result = 2;
                }
            }
            return result;
        }

        public int BindData(int zoneIndex, string xmlData)
        {
            int result = 1;
            if (zoneIndex > -1)
            {
                XmlDocument document = new XmlDocument();
                // Text starting with "<" is parsed as XML, and any other non-empty text is loaded
                // as a file path or URI; an empty string leaves an empty document in the zone and
                // returns 2.
                if (xmlData.StartsWith("<", StringComparison.Ordinal))
                {
                    document.LoadXml(xmlData);
                }
                else if (xmlData.Length > 0)
                {
                    document.Load(xmlData);
                }
                if (zoneIndex == this._xmlExtData.Count)
                {
                    this._xmlExtData.Add(document);
                }
                else if (zoneIndex < this._xmlExtData.Count)
                {
                    this._xmlExtData[zoneIndex] = document;
                }
                else
                {
                    XmlDocument emptyDocument = new XmlDocument();
                    for (int missing = zoneIndex - this._xmlExtData.Count, i = 0; i < missing; i++)
                    {
                        this._xmlExtData.Add(emptyDocument);
                    }
                    this._xmlExtData.Add(document);
                }
                result = 0;
                if (xmlData == "")
                {
                    result = 2;
                }
            }
            else
            {
                // A new document, as for the indexed zones, so an empty string clears the fixed zone.
                this._xmlFixData = new XmlDocument();
                if (xmlData.StartsWith("<", StringComparison.Ordinal))
                {
                    this._xmlFixData.LoadXml(xmlData);
                }
                else if (xmlData.Length > 0)
                {
                    this._xmlFixData.Load(xmlData);
                }
                result = 0;
                if (xmlData == "")
                {
                    result = 2;
                }
            }
            return result;
        }

        protected override void AddAttributesToRender(HtmlTextWriter output)
        {
            base.AddAttributesToRender(output);
            // Hidden at run time; in the designer the 20-pixel bordered box stays visible as a
            // placeholder.
            if ((this.Site == null) || !this.Site.DesignMode)
            {
                output.AddStyleAttribute("display", "none");
            }
            output.AddStyleAttribute("height", "20px");
            output.AddStyleAttribute("width", "20px");
            output.AddStyleAttribute("border", "1px solid black");
            output.AddStyleAttribute("behavior", "url(" + this.BehaviorPath + "kdnote.htc)");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (this.FormatXML != null)
            {
                // The exact runtime type name is compared, so only XmlDocument and string match; a
                // class derived from XmlDocument is sent as an empty string.
                if (this.FormatXML.GetType().ToString().ToLower() == "system.xml.xmldocument")
                {
                    this.Page.RegisterHiddenField("__HideInputFmtXml__" + this.ClientID, ((XmlDocument) this.FormatXML).InnerXml);
                }
                else if (this.FormatXML.GetType().ToString().ToLower() == "system.string")
                {
                    this.Page.RegisterHiddenField("__HideInputFmtXml__" + this.ClientID, this.FormatXML.ToString());
                }
                else
                {
                    this.Page.RegisterHiddenField("__HideInputFmtXml__" + this.ClientID, "");
                }
            }
            else
            {
                this.Page.RegisterHiddenField("__HideInputFmtXml__" + this.ClientID, "");
            }
            // The count field tells the client how many numbered zone fields follow, e.g.
            // "__HideInputDataXml__0" plus the ClientID for the first.
            int count = this._xmlExtData.Count;
            this.Page.RegisterHiddenField("__HideArrayCount__" + this.ClientID, count.ToString());
            int i = 0;
            while (i < count)
            {
                this.Page.RegisterHiddenField("__HideInputDataXml__" + i.ToString() + this.ClientID, ((XmlDocument) this._xmlExtData[i]).InnerXml);
                i++;
            }
            // The fixed zone is always written, under index -1, even when it was never bound.
            this.Page.RegisterHiddenField("__HideInputDataXml__-1" + this.ClientID, this._xmlFixData.InnerXml);
        }
    }
}
