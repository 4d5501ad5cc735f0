<%@ Page Language="C#" %>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Webs.Button save = new Webs.Button();
            save.Name = "Save";
            save.Tag = "save";
            save.IsPostBack = true;
            Bar.Buttons.Add(save);
        }
    }

    void Greet_Click(object sender, EventArgs e)
    {
        Result.Text = "Hello, " + Name.Text;
    }

    void Bar_ItemClick(object sender, Webs.ItemClickArgs e)
    {
        Result.Text = "ToolBar: " + e.ItemTag;
    }
</script>
<html>
<head><title>WebControls example</title></head>
<body>
<form id="form1" runat="server">
    <webs:ToolBar id="Bar" runat="server" OnItemClick="Bar_ItemClick" />
    <p>Name: <kd:KDTextBox id="Name" runat="server" Text="World" /></p>
    <p>Amount: <wc:TxtNumber id="Amount" runat="server" IsDecimal="true" DecimalDigit="2" /></p>
    <kd:KDErpButton id="Greet" runat="server" Text="Greet" OnClick="Greet_Click" />
    <p><asp:Label id="Result" runat="server" /></p>
    <wc:PagerBar id="Pager" runat="server" RecordCount="95" PageSize="10" />
</form>
</body>
</html>
