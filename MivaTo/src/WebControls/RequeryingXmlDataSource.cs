using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MivaTo.WebControls
{
    /// <summary>
    /// Mono's XmlDataSourceView selects its nodes once and keeps them, so a grid bound again after
    /// its data source's XPath changed shows the old rows. Web.config maps every asp:XmlDataSource
    /// to this one, whose view applies the current XPath on every select, as .NET's does.
    /// </summary>
    public class RequeryingXmlDataSource : XmlDataSource, IDataSource
    {
        DataSourceView IDataSource.GetView(string viewName)
        {
            return new RequeryingView(this, viewName);
        }

        private sealed class RequeryingView : DataSourceView
        {
            private readonly XmlDataSource m_owner;

            public RequeryingView(XmlDataSource owner, string viewName)
                : base(owner, viewName)
            {
                m_owner = owner;
            }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                return new XmlDataSourceView(m_owner, this.Name).Select(arguments);
            }
        }
    }
}
