/*
 * Builds an HTML page from the theme's layout file, putting the current action's view file in
 * place of {{view}}. It then fills placeholders from ViewData and from ClientResponse tables. The
 * controller and action names come from the current request's route, so every overload needs a
 * live request. ViewData values are HTML-encoded, except dependency dictionaries, which GetValue
 * turns into link and script tags for the action.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using domain.client;

namespace domain.theme
{
    // Templates: {{view}} in a layout, {{Name}} a ViewData value, {{#N}}..{{/N}} a block for each row of response N.
    public class Theme
    {
        public static string GetViewLayoutTemplate(ViewDataDictionary viewData)
        {
            return GetViewLayoutTemplate(viewData, new List<ClientResponse>());
        }

        public static string GetViewLayoutTemplate(ViewDataDictionary viewData, ClientResponse response)
        {
            return GetViewLayoutTemplate(viewData, new List<ClientResponse> { response });
        }

        public static string GetViewLayoutTemplate(ViewDataDictionary viewData, List<ClientResponse> responses, string theme = "aceAdmin", string layout = "main")
        {
            RouteData route = HttpContext.Current.Request.RequestContext.RouteData;
            string action = route.GetRequiredString("action");
            string page = File.ReadAllText(HostingEnvironment.MapPath("~/Themes/" + theme + "/" + layout + ".html")).Replace("{{view}}",
                File.ReadAllText(HostingEnvironment.MapPath("~/Views/" + route.GetRequiredString("controller") + "/" + action + ".html")));
            // One pass handles both forms. Groups 1 and 2 take a block's number and body, and the
            // backreference requires the matching closing tag. Group 3 takes a plain name, and
            // Singleline lets a block body span lines. For example, {{#0}}<li>{{NAME}}</li>{{/0}}
            // over two rows of response 0 yields two li elements.
            return Regex.Replace(page, @"\{\{#(\d+)\}\}(.*?)\{\{/\1\}\}|\{\{(\w+)\}\}", match =>
            {
                if (match.Groups[3].Success)
                    return GetValue(viewData[match.Groups[3].Value], action.ToLower());
                StringBuilder rows = new StringBuilder();
                foreach (DataRow row in responses[int.Parse(match.Groups[1].Value)].table.Rows)
                    rows.Append(Regex.Replace(match.Groups[2].Value, @"\{\{(\w+)\}\}", column => HttpUtility.HtmlEncode(row[column.Groups[1].Value])));
                return rows.ToString();
            }, RegexOptions.Singleline);
        }

        // A dependency list (DepFilesCss, DepFilesJs) gives the action's tags.
        private static string GetValue(object value, string action)
        {
            Dictionary<string, object> files = value as Dictionary<string, object>;
            if (files == null)
                return HttpUtility.HtmlEncode(value);
            StringBuilder tags = new StringBuilder();
            object list;
            // An action with no entry in the dictionary renders as an empty string.
            if (files.TryGetValue(action, out list))
            {
                foreach (string file in (List<string>)list)
                {
                    // Entries must be List<string>. Paths ending in .css become stylesheet links
                    // and all other paths script tags. For example,
                    // ~/Content/Home/CargaInicial.css becomes /Content/Home/CargaInicial.css when
                    // the application runs at the site root.
                    string url = VirtualPathUtility.ToAbsolute(file);
                    tags.Append(file.EndsWith(".css") ? "<link rel=\"stylesheet\" href=\"" + url + "\" />" : "<script src=\"" + url + "\"></script>");
                }
            }
            return tags.ToString();
        }
    }
}
