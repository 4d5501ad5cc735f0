/*
 * Renders a numeric spin box as a one-row table holding a text input and up and down images, which
 * a client behavior script drives. Range and step are kept in view state, while the current value
 * travels in a hidden field named by HelperID. OnPreRender writes the clamped value into that
 * field, and LoadPostData reads it back on the next postback. OnInit registers the control for
 * postback data, so that read happens even though no form field carries its UniqueID.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ToolboxData("<{0}:KDUpDown runat=server></{0}:KDUpDown>")]
    [Serializable]
    public class KDUpDown : WebControl, IPostBackDataHandler, ISerializable
    {
        /// <summary>
        /// Defaults to 100 pixels wide, and the outer tag is a table.
        /// </summary>
        public KDUpDown()
            : base(HtmlTextWriterTag.Table)
        {
            Width = System.Web.UI.WebControls.Unit.Pixel(100);
        }

        /// <summary>
        /// Deserialization constructor paired with GetObjectData; both hand the work to
        /// KDAuxSerilizer.
        /// </summary>
        public KDUpDown(SerializationInfo info, StreamingContext c)
            : base(HtmlTextWriterTag.Table)
        {
            Width = System.Web.UI.WebControls.Unit.Pixel(100);
            KDAuxSerilizer.Deserilize(this, info, c);
        }

        // The range and step live in view state, so values set from code survive postbacks.
        private float _min { get { object o = ViewState["Min"]; return o == null ? 0f : (float)o; } set { ViewState["Min"] = value; } }
        private float _max { get { object o = ViewState["Max"]; return o == null ? 9999f : (float)o; } set { ViewState["Max"] = value; } }
        private float _step { get { object o = ViewState["ChangedStep"]; return o == null ? 1f : (float)o; } set { ViewState["ChangedStep"] = value; } }
        /// <summary>
        /// Not in view state, so it starts at 0 on each request; LoadPostData puts the posted value
        /// back when it differs.
        /// </summary>
        private float _value = 0f;


        [Description("变化范围最大值")]
        [DefaultValue(9999)]
        public float Max
        {
            get
            {
                // Reading Max widens it to the current value and stores that back; e.g. a max of
                // 10 with _value 15 returns and saves 15. The comparison uses the raw _value, so
                // once Value has been read and clamped, Max no longer widens.
                if (_max < _value) _max = _value;
                return _max;
            }

            set { _max = value; }
        }


        [DefaultValue(0)]
        [Description("变化范围最小值")]
        public float Min
        {
            get
            {
                // Mirrors Max: a value below the minimum lowers the stored minimum.
                if (_min > _value) _min = _value;
                return _min;
            }

            set { _min = value; }
        }


        [Description("步长")]
        [DefaultValue(1)]
        public float ChangedStep
        {
            get { return _step; }
            set
            {
                if (value < 0) { _step = 0; }
                else { _step = value; }
            }
        }


        [Description("当前值")]
        [DefaultValue(0)]
        public float Value
        {
            get
            {
                // Clamps against the raw stored bounds and writes the clamped number back, so it
                // sticks. OnPreRender reads Value before RenderContents reads Max, so with a max
                // of 10 and 15 set, the hidden field and the input both show 10 and Max stays 10.
                if (_value < _min) _value = _min;
                if (_value > _max) _value = _max;
                return _value;
            }

            set { _value = value; }
        }


        [Description("控件的客户端脚本的路径")]
        [DefaultValue("Behaviors/")]
        public string BehaviorPath
        {
            get
            {
                if (ViewState["BehaviorPath"] != null)
                    return (string)ViewState["BehaviorPath"];
                return "Behaviors/";
            }

            set { ViewState["BehaviorPath"] = value; }
        }


        [Description("控件的客户端图片的路径")]
        [DefaultValue("Images/")]
        public string ImagePath
        {
            get
            {
                // A session entry named ImagePath overrides the view-state value for every
                // instance, and the view-state value overrides the default "Images/".
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    object Obj = HttpContext.Current.Session["ImagePath"];
                    if (Obj != null) return (string)Obj;
                }
                if (ViewState["ImagePath"] != null)
                    return (string)ViewState["ImagePath"];
                return "Images/";
            }

            set { ViewState["ImagePath"] = value; }
        }


        protected string HelperID
        {
            // Name of the hidden field holding the value, e.g. ClientID Spin1 gives __Spin1_State;
            // it is rendered as the HiddenName attribute so the script can find it.
            get { return "__" + ClientID + "_State"; }
        }


        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            KDAuxSerilizer.Serilize(this, info, context);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Written on every render so the next postback has a value to compare against.
            Page.RegisterHiddenField(HelperID, Value.ToString());
        }

        protected override void AddAttributesToRender(HtmlTextWriter output)
        {
            base.AddAttributesToRender(output);
            // These custom attributes and the behavior URL, e.g. Behaviors/KDUpDown.htc by
            // default, are what the client script is given to work with.
            output.AddAttribute("Class", "KDUpDown");
            output.AddAttribute("ImagePath", ImagePath);
            output.AddAttribute("HiddenName", HelperID);
            output.AddAttribute("InnerEnabled", Enabled.ToString());

            output.AddStyleAttribute("behavior", "url(" + BehaviorPath + "KDUpDown.htc)");
            if (!Enabled)
            {
                output.AddStyleAttribute("filter", "gray");
            }

            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0px");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0px");
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            output.AddAttribute("Class", "KDUpDown_Row");
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            output.AddAttribute("Class", "KDUpDown_Cell");
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            {
                output.AddAttribute("Class", "KDUpDown_Input");
                output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
                output.AddAttribute(HtmlTextWriterAttribute.Id, "UpDownText");
                // The input carries range, step and value as attributes; Convert.ToString formats
                // with the current culture, so a decimal comma can appear.
                output.AddAttribute("max", Convert.ToString(Max));
                output.AddAttribute("min", Convert.ToString(Min));
                output.AddAttribute("changedStep", Convert.ToString(ChangedStep));
                output.AddAttribute(HtmlTextWriterAttribute.Value, Convert.ToString(Value));
                if (!Enabled)
                {
                    output.AddAttribute("disabled", "true");
                }

                output.RenderBeginTag(HtmlTextWriterTag.Input);
                output.RenderEndTag();
            }
            output.RenderEndTag();
            {
                output.AddAttribute("Class", "KDUpDown_Image");
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                output.AddAttribute(HtmlTextWriterAttribute.Src, ImagePath + "btn_select_up_1.gif");
                output.AddAttribute(HtmlTextWriterAttribute.Id, "Up");
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.AddAttribute(HtmlTextWriterAttribute.Src, ImagePath + "btn_select_down_1.gif");
                output.AddAttribute(HtmlTextWriterAttribute.Id, "Down");
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                output.RenderEndTag();
            }
            output.RenderEndTag();

            output.RenderEndTag();
        }


        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // Compares as text: the current value, formatted as on render, against the posted
            // string, so a posted "5.0" differs from "5" and gets parsed. Text that is not a
            // number makes Convert.ToSingle throw.
            String postValue = Convert.ToString(Value);
            String presentValue = postCollection[HelperID];

            // A missing field (the control was not rendered last time) leaves the value as it is.
            if (presentValue != null && !(postValue.Equals(presentValue)))
            {
                Value = Convert.ToSingle(presentValue);
                return true;
            }

            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }
    }
}
