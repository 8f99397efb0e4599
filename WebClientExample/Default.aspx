<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebClientExample._Default" %>
<!DOCTYPE html>
<html>
<head><title>DocFactory</title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Panel ID="pnlError" runat="server" Visible="false" EnableViewState="false">
            <asp:Label ID="lblErrorMessage" runat="server" />
        </asp:Panel>
        <asp:Panel ID="pnlGenerate" runat="server">
            <p>Template:
                <asp:DropDownList ID="ddlTemplate" runat="server">
                    <asp:ListItem Value="Template1">Sample template</asp:ListItem>
                    <asp:ListItem>Upload File</asp:ListItem>
                </asp:DropDownList>
                <input type="file" id="fluUserTemplate" runat="server" />
            </p>
            <p>TESTDATA0: <asp:TextBox ID="txtField0" runat="server" /></p>
            <p>TESTDATA1: <asp:TextBox ID="txtField1" runat="server" /></p>
            <p>TESTDATA2: <asp:TextBox ID="txtField2" runat="server" /></p>
            <p>TESTDATA3: <asp:TextBox ID="txtField3" runat="server" /></p>
            <p>TESTDATA4: <asp:TextBox ID="txtField4" runat="server" /></p>
            <asp:Button ID="butGenerate" runat="server" Text="Generate" OnClick="butGenerate_Click" />
        </asp:Panel>
        <asp:Panel ID="pnlDownload" runat="server" Visible="false">
            <asp:HyperLink ID="hlDownloadFile" runat="server" Text="Download your document" />
        </asp:Panel>
        <p><a href="TemplateRequirements.aspx">Template requirements</a></p>
    </form>
</body>
</html>
