// Webs.ToolBar script, served at ?__webcontrolgetscript=__barscript: the handlers that the
// rendered buttons and menu rows call. A menu is shown in a child frame under its button, so the
// rows' "parent." calls and parent.__doPostBack reach this window.

var __ToolBar_HoverCell = null;
var __ToolBar_OpenMenu = null;
var __ToolBar_HideTimer = null;

function __ToolBar_ButtonOver(td) {
    __ToolBar_ButtonOut();
    td.className = "ButtonStyleHover";
    __ToolBar_HoverCell = td;
    __ToolBar_ItemMove();
}

function __ToolBar_ButtonOut() {
    if (__ToolBar_HoverCell) {
        __ToolBar_HoverCell.className = "ButtonStyle";
        __ToolBar_HoverCell = null;
    }
    __ToolBar_HideLater();
}

// Shows the hidden menu div under the button as a frame holding the menu's style and rows.
function __Toolbar_ShowMenu(td, div, width, height, styleHtml) {
    __ToolBar_ItemMove();
    if (__ToolBar_OpenMenu && __ToolBar_OpenMenu != div)
        __ToolBar_MenuClick();
    var at = __WebControls_Offset(td);
    var frame = div.__menuFrame;
    if (!frame) {
        frame = document.createElement("iframe");
        frame.frameBorder = "0";
        frame.scrolling = "no";
        frame.style.cssText = "border:0;margin:0;padding:0;width:100%;height:100%;";
        var rows = div.innerHTML;
        div.innerHTML = "";
        div.appendChild(frame);
        var doc = frame.contentWindow.document;
        doc.open();
        doc.write("<html><head>" + styleHtml + "</head><body style=\"margin:0\">" + rows + "</body></html>");
        doc.close();
        doc.body.onmouseleave = __ToolBar_HideLater;
        div.__menuFrame = frame;
    }
    div.style.left = at.left + "px";
    div.style.top = (at.top + td.offsetHeight) + "px";
    div.style.width = width + "px";
    div.style.height = height + "px";
    div.style.display = "block";
    div.style.visibility = "visible";
    __ToolBar_OpenMenu = div;
}

function __ToolBar_MenuOver(tr) {
    __ToolBar_ItemMove();
    var rows = tr.ownerDocument.getElementsByTagName("tr");
    for (var i = 0; i < rows.length; i++) {
        if (rows[i].className == "MenuHoverStyle")
            rows[i].className = "MenuStyle";
    }
    tr.className = "MenuHoverStyle";
}

function __ToolBar_MenuClick() {
    if (__ToolBar_OpenMenu) {
        __ToolBar_OpenMenu.style.display = "none";
        __ToolBar_OpenMenu.style.visibility = "hidden";
        __ToolBar_OpenMenu = null;
    }
}

// The pointer is on a button or a menu row: the open menu stays.
function __ToolBar_ItemMove() {
    if (__ToolBar_HideTimer) {
        clearTimeout(__ToolBar_HideTimer);
        __ToolBar_HideTimer = null;
    }
}

function __ToolBar_HideLater() {
    __ToolBar_ItemMove();
    __ToolBar_HideTimer = setTimeout(__ToolBar_MenuClick, 500);
}
