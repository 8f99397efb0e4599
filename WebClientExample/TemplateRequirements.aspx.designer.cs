namespace WebClientExample
{
    public partial class TemplateRequirements
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
