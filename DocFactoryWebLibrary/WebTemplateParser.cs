/*
 * Web-side template parser that inherits all behavior from TemplateParser and adds no members.
 */
using DocFactoryLibrary;

namespace DocFactoryWebLibrary
{
    public class WebTemplateParser : TemplateParser
    {

    }


}
