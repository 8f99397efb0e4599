namespace WebClientExample
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlError;
        protected global::System.Web.UI.WebControls.Label lblErrorMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlTemplate;
        protected global::System.Web.UI.HtmlControls.HtmlInputFile fluUserTemplate;
        protected global::System.Web.UI.WebControls.TextBox txtField0;
        protected global::System.Web.UI.WebControls.TextBox txtField1;
        protected global::System.Web.UI.WebControls.TextBox txtField2;
        protected global::System.Web.UI.WebControls.TextBox txtField3;
        protected global::System.Web.UI.WebControls.TextBox txtField4;
        protected global::System.Web.UI.WebControls.Panel pnlGenerate;
        protected global::System.Web.UI.WebControls.Button butGenerate;
        protected global::System.Web.UI.WebControls.Panel pnlDownload;
        protected global::System.Web.UI.WebControls.HyperLink hlDownloadFile;
        protected global::System.Web.UI.HtmlControls.HtmlInputFile filMyFile;
    }
}
