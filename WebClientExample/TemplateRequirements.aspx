<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TemplateRequirements.aspx.cs" Inherits="WebClientExample.TemplateRequirements" %>
<!DOCTYPE html>
<html>
<head><title>Template requirements</title></head>
<body>
    <form id="form1" runat="server">
        <p>A template you upload must be a Word 2003 XML document (WordprocessingML), smaller than 50 KB.</p>
        <p>Where a value should go, write one of the placeholders &lt;&lt;TESTDATA0&gt;&gt; to &lt;&lt;TESTDATA4&gt;&gt;; each is replaced by the text of its field.</p>
        <p><a href="Default.aspx">Back</a></p>
    </form>
</body>
</html>
