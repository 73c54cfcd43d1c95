/*
 * Serves the account pages: the user's own account, a user list, and register pages for users and
 * profiles. Apart from Index, each page is text built by Theme.GetViewLayoutTemplate from
 * ViewData. The constructor fills in the per-action script and stylesheet maps first. MiCuenta
 * runs one script for the session user. The register actions may also put a filter condition into
 * ViewBag.Condition for the template.
 */
using global.helper;
using System.Collections.Generic;
using System.Web.Mvc;
using domain.client;
using domain.theme;
using domain.client.Helper;

namespace framework.web.cuenta.Controllers
{
    [Session.SessionCheck]
    public class PerfilController : Controller
    {
        public PerfilController()
        {
            ViewBag.DepFilesJs = new Dictionary<string, object>
            {
                {
                    "micuenta", new List<string>
                    {
                        "~/Content/Perfil/MiCuenta.js"
                    }
                },
                {
                    "misusuarios", new List<string>
                    {
                        "~/Content/Perfil/MisUsuarios.js"
                    }
                },
                {
                    "misusuariosregistro", new List<string>
                    {
                        "~/Content/Perfil/MisUsuariosRegistro.js"
                    }
                },
                {
                    "misperfilesregistro", new List<string>
                    {
                        "~/Content/Perfil/MisPerfilesRegistro.js"
                    }
                }
            };

            // The misusuariosregistro entry reuses MisUsuarios.css instead of a stylesheet of its
            // own.
            ViewBag.DepFilesCss = new Dictionary<string, object>
            {
                {
                    "micuenta", new List<string>
                    {
                        "~/Content/Perfil/MiCuenta.css"
                    }
                },
                {
                    "misusuarios", new List<string>
                    {
                        "~/Content/Perfil/MisUsuarios.css"
                    }
                },
                {
                    "misusuariosregistro", new List<string>
                    {
                        "~/Content/Perfil/MisUsuarios.css"
                    }
                },
                {
                    "misperfilesregistro", new List<string>
                    {
                        "~/Content/Perfil/MisPerfilesRegistro.css"
                    }
                }
            };
        }

        // GET: Perfil
        public ActionResult Index()
        {
            // Unlike the other actions, Index returns the standard view result rather than
            // template content.
            return View();
        }

        public ActionResult MiCuenta()
        {
            ViewBag.Title = "Mi Cuenta";
            // A single petition runs the script with only the session user id, and no company, as
            // its parameter.
            ClientRequest clientRequest = new ClientRequest
            {
                petitions = new List<ClientRequest.Petition>
                {
                    new ClientRequest.Petition
                    {
                        items = new List<ClientRequest.Petition.ItemPetition>
                        {
                            new ClientRequest.Petition.ItemPetition {
                                name = "script",
                                value = "gbl_obtener_clientes_habilitados_sistema"
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodUsuario",
                                value = Session["SESSION_ID"]
                            },
                        }
                    }
                }
            };
            List<ClientResponse> responses = clientRequest.Execute();

            // The request has one petition, so only responses[0] is passed on.
            return Content(Theme.GetViewLayoutTemplate(ViewData, responses[0]));
        }

        public ActionResult MisUsuarios()
        {
            ViewBag.Title = "Administrar usuarios";
            return Content(Theme.GetViewLayoutTemplate(ViewData));
        }

        public ActionResult MisUsuariosRegistro(string id)
        {
            // When id is null, Condition stays unset. Otherwise each quote is doubled inside the
            // literal; for example, id O'Hara gives C_USUARIO='O''Hara'.
            if(id != null)
                ViewBag.Condition = string.Format("C_USUARIO='{0}'", id.Replace("'", "''"));

            ViewBag.Title = "Registro de usuario";
            return Content(Theme.GetViewLayoutTemplate(ViewData));
        }

        public ActionResult MisPerfilesRegistro(string id)
        {
            // Built the same way as in MisUsuariosRegistro, but it filters on C_ROL. For example,
            // id admin gives C_ROL='admin'.
            if(id != null)
                ViewBag.Condition = string.Format("C_ROL='{0}'", id.Replace("'", "''"));

            ViewBag.Title = "Registro de perfil";
            return Content(Theme.GetViewLayoutTemplate(ViewData));
        }
    }
}
