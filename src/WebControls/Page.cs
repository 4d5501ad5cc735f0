using System;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WebControls {

  /// <summary>
  /// A custom ASP.NET page that tracks which control should have focus. This
  /// custom page is derived from ASP.NET's <strong>Page</strong> class and provides
  /// the <see cref="SetFocus(WebControl)"/> method for setting focus to a specific
  /// control on the client.
  /// </summary>
  public class Page : System.Web.UI.Page {

    /// <summary>
    /// <para>
    /// Recursively adds event handlers to all controls in a <see cref="ControlCollection"/>. Specifically,
    /// this method will associate the controls' post-back events (which are generally generated when
    /// stealing focus from an editing control, or triggering a control-specific event) with an event handler
    /// that sets the form focus to the appropriate control upon post back.
    /// </para>
    /// <para>
    /// This method gets called for every control on the page. If a control itself has child controls, then
    /// its child controls collection is processed recursively.
    /// </para>
    /// </summary>
    /// <param name="controls">
    /// A <see cref="ControlCollection"/> containing one or more controls to iterate and wire-up with the
    /// appropriate event hander.
    /// </param>
    private void LoadControlEvents(ControlCollection controls) {

      // The walk runs once, from OnInit, so only controls already in the tree at that point get
      // wired. Controls added later in the page life cycle never record focus unless the page
      // calls SetFocus. Child controls are wired before their parent.
      foreach (Control ctrl in controls) {

        // Process child controls if the current control has any
        if (ctrl.Controls != null)
          LoadControlEvents(ctrl.Controls);

        // A control gets only the first branch whose type test holds, so a subclass of a listed
        // type takes the earliest matching branch. ImageButton needs its own handler because its
        // Click passes ImageClickEventArgs, which an EventHandler delegate does not match. Every
        // handler ends in SetFocusControl. That method keeps only the first WebControl whose event
        // is raised in a request, so when several changes post back together, the first event to
        // fire wins. An explicit SetFocus call still overwrites that choice.
        if (ctrl is TextBox) {

          ((TextBox)ctrl).TextChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is Button) {

          ((Button)ctrl).Click += new EventHandler(Control_Event);
            
        }
        else if (ctrl is LinkButton) {

          ((LinkButton)ctrl).Click += new EventHandler(Control_Event);

        }
        else if (ctrl is ImageButton) {

          ((ImageButton)ctrl).Click += new ImageClickEventHandler(ImageButtonHandler);

        }
        else if (ctrl is DropDownList) {

          ((DropDownList)ctrl).SelectedIndexChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is ListBox) {

          ((ListBox)ctrl).SelectedIndexChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is CheckBox) {

          ((CheckBox)ctrl).CheckedChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is CheckBoxList) {

          ((CheckBoxList)ctrl).SelectedIndexChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is RadioButton) {

          ((RadioButton)ctrl).CheckedChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is RadioButtonList) {

          ((RadioButtonList)ctrl).SelectedIndexChanged += new EventHandler(Control_Event);
            
        }
        else if (ctrl is Calendar) {

          ((Calendar)ctrl).SelectionChanged += new EventHandler(Control_Event);
            
        }          

      }

    }


    /// <summary>
    /// The <strong>Page</strong> event that the page infrastructure calls when the page is
    /// initialized.
    /// </summary>
    /// <param name="e">An <strong>EventArgs</strong> object that represents the event arguments.</param>
    /// <remarks>
    /// The controls' post-back events are wired up before the base method is called.
    /// </remarks>
    protected override void OnInit(EventArgs e) {

      // Load the user control events.
      LoadControlEvents(Controls);

      // Call the base method.
      base.OnInit (e);
    }


    /// <summary>
    /// An internal field that tracks the control (if any) that will receive form focus prior
    /// to response generation.
    /// </summary>
    internal WebControl setFocusControl = null;


    /// <summary>
    /// An event handler that tries to cast the sender to a <see cref="WebControl"/>, and then 
    /// stores that <see cref="WebControl"/> as the object that will gain form focus after post back.
    /// </summary>
    /// <param name="sender">The control that raised the event.</param>
    /// <param name="e">This paramater is ignored.</param>
    /// <seealso cref="SetFocus(WebControl)"/>
    private void Control_Event(object sender, EventArgs e) {

      // Store whatever control we are suppose to set focus to after
      // we're done rendering.
      SetFocusControl(sender);
    }


    /// <summary>
    /// Handles the <strong>OnClick</strong> of a <see cref="ImageButton"/> control and stores
    /// that <see cref="WebControl"/> as the object that will gain form focus after post back.
    /// </summary>
    /// <param name="sender">The control that raised the event.</param>
    /// <param name="e">This paramater is ignored.</param>
    private void ImageButtonHandler(object sender, ImageClickEventArgs e) {

      // Store whatever control we are suppose to set focus to after
      // we're done rendering.
      SetFocusControl(sender);
    }


    /// <summary>
    /// Tries to cast the sender to a <see cref="WebControl"/> and then stores that 
    /// <see cref="WebControl"/> as the object that will gain form focus after post back.
    /// </summary>
    /// <param name="sender">The control that raised the event.</param>
    private void SetFocusControl(object sender) {

      // Store whatever control we are suppose to set focus to after
      // we're done rendering.
      if (setFocusControl == null && sender is WebControl)
        setFocusControl = (WebControl)sender;

    }


    /// <summary>
    /// Sets focus to a <see cref="WebControl"/> after post back.
    /// </summary>
    /// <param name="control">The <see cref="WebControl"/> to set form focus upon.</param>
    public void SetFocus(WebControl control) {

      // Set the focus control to this control.
      setFocusControl = control;

    }
    

    /// <summary>
    /// The <strong>Page</strong> event that the page infrastructure calls when it is starting 
    /// layout, markup, and rendering.
    /// </summary>
    /// <param name="e">An <strong>EventArgs</strong> object that represents the event arguments.</param>
    /// <remarks>
    /// The <strong>OnPreRender()</strong> method is invoked after all of the controls in the control tree have
    /// been initialized. However, it is before the HTML representation
    /// is made and sent to the client.
    /// </remarks>
    protected override void OnPreRender(EventArgs e) {
      
      // Call the base method.
      base.OnPreRender (e);
      
      // Add the startup script for setting focus control.
      if (setFocusControl != null && !IsStartupScriptRegistered("SetControlFocus"))
        RegisterStartupScript("SetControlFocus", string.Format("<script language=\"JavaScript\">document.getElementById('{0}').focus();</script>", setFocusControl.ClientID));
      
    }

  }
}
