/*
 * Code-behind for a static page whose Page_Load does nothing.
 */
using System;

namespace WebClientExample
{
    public partial class TemplateRequirements : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
