// Webs.ToolBar base script, served at ?__webcontrolgetscript=__basescript: what the toolbar's
// button and menu handlers share.

// The element's position on the page.
function __WebControls_Offset(el) {
    var left = 0, top = 0;
    for (; el; el = el.offsetParent) {
        left += el.offsetLeft;
        top += el.offsetTop;
    }
    return { left: left, top: top };
}
