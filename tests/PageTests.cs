/*
 * Tests the running site over HTTP, sending a hand-made base cookie instead of logging in. They
 * check status codes, redirect targets, cookies and rendered HTML against the test data. Redirects
 * are not followed and the handler stores no cookies, so each request carries only the cookie a
 * test gives it, and Location headers can be read directly.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace framework.web.cuenta.tests
{
    // Runs against the program started by start.sh, with tests/data.sql loaded; CUENTA_URL points elsewhere.
    public class PageTests
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false })
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("CUENTA_URL") ?? "http://localhost:8089/")
        };

        // A base cookie as the framework's login leaves it; null sends none.
        private const string Cliente = "SESSION_ID=U1&SESSION_TIPO=CLIENTE&SESSION_EMPRESA=E1";

        /// <summary>
        /// The header is written by hand under the name base, matching Utils.CookieBase, so the
        /// session filter copies these values into a fresh session.
        /// </summary>
        private static HttpResponseMessage Get(string path, string baseCookie = Cliente)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, path);
            if (baseCookie != null)
                request.Headers.Add("Cookie", "base=" + baseCookie);
            return client.Send(request);
        }

        private static string Page(string path, string baseCookie = Cliente)
        {
            HttpResponseMessage response = Get(path, baseCookie);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void PagesNeedASession()
        {
            // No cookie at all, and a cookie without SESSION_ID, must both get 401.
            Assert.Equal(HttpStatusCode.Unauthorized, Get("Perfil/MisUsuarios", null).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Get("Home/ElijeModulo", "SESSION_TIPO=SISTEMA").StatusCode);
            Assert.Contains("<title>Administrar usuarios</title>", Page("Perfil/MisUsuarios"));
        }

        [Fact]
        public void IndexSendsASystemUserWithoutCompanyToElijeEmpresa()
        {
            // SISTEMA with an empty SESSION_EMPRESA expects ElijeEmpresa. CLIENTE, or SISTEMA with
            // a company, expects ElijeModulo. The empty path and "Home" reach Index through the
            // route defaults.
            Assert.Equal("/Home/ElijeEmpresa", Get("", "SESSION_ID=U1&SESSION_TIPO=SISTEMA&SESSION_EMPRESA=").Headers.Location.ToString());
            Assert.Equal("/Home/ElijeModulo", Get("Home/Index", "SESSION_ID=U1&SESSION_TIPO=CLIENTE&SESSION_EMPRESA=").Headers.Location.ToString());
            Assert.Equal("/Home/ElijeModulo", Get("Home", "SESSION_ID=U1&SESSION_TIPO=SISTEMA&SESSION_EMPRESA=E1").Headers.Location.ToString());
        }

        [Fact]
        public void ElijeEmpresaPutsTheCompanyIntoTheBaseCookie()
        {
            Assert.Contains("<input name=\"id\"", Page("Home/ElijeEmpresa"));
            // E2 arrives as id through the route. The Set-Cookie value must keep the user and type
            // from the request and replace only the company.
            HttpResponseMessage response = Get("Home/ElijeEmpresa/E2");
            Assert.Equal("/Home/ElijeModulo", response.Headers.Location.ToString());
            string cookie = response.Headers.GetValues("Set-Cookie").Single(value => value.StartsWith("base="));
            Assert.StartsWith("base=SESSION_ID=U1&SESSION_TIPO=CLIENTE&SESSION_EMPRESA=E2;", cookie);
        }

        [Fact]
        public void ElijeModuloListsTheUsersModulesInTheChosenCompany()
        {
            // For the same user, E2 lists only ventas, while the default E1 includes compras.
            string page = Page("Home/ElijeModulo", "SESSION_ID=U1&SESSION_TIPO=CLIENTE&SESSION_EMPRESA=E2");
            Assert.Contains("<a href=\"/Home/ElijeOpcion/ventas\">Ventas</a>", page);
            Assert.DoesNotContain("Compras", page);
            Assert.Contains("/Home/ElijeOpcion/compras", Page("Home/ElijeModulo"));
        }

        [Fact]
        public void ElijeOpcionShowsTheModuleAndItsOptionsAlone()
        {
            string page = Page("Home/ElijeOpcion/ventas");
            // The body must begin with the heading, so no layout comes before it, and the
            // ampersand in the option text must be encoded.
            Assert.StartsWith("<h2>Ventas</h2>", page);
            Assert.Contains("<a href=\"/Ventas/Facturas\">Facturas &amp; Boletas</a>", page);
            Assert.DoesNotContain("Ordenes", page);
            // This cookie has no SESSION_TIPO and still passes the filter, which checks only
            // SESSION_ID.
            Assert.DoesNotContain("<li>", Page("Home/ElijeOpcion/compras", "SESSION_ID=U1&SESSION_EMPRESA=E2"));
        }

        [Fact]
        public void CargaInicialHasItsTitleStylesAndScripts()
        {
            string page = Page("Home/CargaInicial");
            // The title's non-ASCII character is expected as a numeric entity, as
            // HttpUtility.HtmlEncode writes characters from 160 to 255.
            Assert.Contains("<title>Carga Inicial de Informaci&#243;n</title>", page);
            Assert.Contains("<link rel=\"stylesheet\" href=\"/Content/Home/CargaInicial.css\" />", page);
            Assert.Contains("<script src=\"/Content/Home/CargaInicial.js\"></script>", page);
        }

        [Fact]
        public void PerfilShowsItsIndexView()
        {
            Assert.Contains("<a href=\"/Perfil/MiCuenta\">Mi Cuenta</a>", Page("Perfil"));
        }

        [Fact]
        public void MiCuentaListsOnlyEnabledCompanies()
        {
            string page = Page("Perfil/MiCuenta");
            Assert.Contains("<a href=\"/Home/ElijeEmpresa/E1\">Norte</a>", page);
            Assert.Contains("<a href=\"/Home/ElijeEmpresa/E2\">Sur</a>", page);
            // E3 must not appear anywhere, neither as a link nor as text.
            Assert.DoesNotContain("E3", page);
        }

        [Fact]
        public void RegistroPagesCarryTheirCondition()
        {
            // Each quote in the id a'b is expected doubled inside quotes and then HTML-encoded, so
            // every &#39; stands for one quote.
            Assert.Contains("<p>C_USUARIO=&#39;a&#39;&#39;b&#39;</p>", Page("Perfil/MisUsuariosRegistro/a'b"));
            Assert.Contains("<p>C_ROL=&#39;R1&#39;</p>", Page("Perfil/MisPerfilesRegistro/R1"));
        }
    }
}
