/*
 * Lets a signed-in user pick a company and then a module, and renders each page as text from
 * Theme.GetViewLayoutTemplate built from ViewData. The session entries SESSION_EMPRESA,
 * SESSION_TIPO and SESSION_ID are shared by the actions. ElijeEmpresa writes the chosen company
 * into the session before ElijeModulo and ElijeOpcion read it. Those two actions send
 * ClientRequest petitions, each made of a script name and its parameters, and pass the responses
 * to the template.
 */
using global.helper;
using domain.client;
using domain.client.Helper;
using domain.theme;
using System.Collections.Generic;
using System.Web.Mvc;

namespace framework.web.cuenta.Controllers
{
    [Session.SessionCheck]
    public class HomeController : Controller
    {
        /// <summary>
        /// The constructor runs before any action, so every action's ViewData already holds these
        /// dependency maps. Their keys are lowercase action names.
        /// </summary>
        public HomeController()
        {
            ViewBag.DepFilesJs = new Dictionary<string, object> {
                {
                    "elijeempresa", new List<string> {
                        "~/Content/Home/ElijeEmpresa.js"
                    }
                },
                {
                    "elijemodulo", new List<string> {
                        "~/Content/Home/ElijeModulo.js"
                    }
                },
                {
                    "cargainicial", new List<string> {
                        "~/Content/Home/CargaInicial.js"
                    }
                }
            };

            // Only elijemodulo and cargainicial have stylesheet entries. elijeempresa has a script
            // but no stylesheet.
            ViewBag.DepFilesCss = new Dictionary<string, object> {
                {
                    "elijemodulo", new List<string> {
                        "~/Content/Home/ElijeModulo.css"
                    }
                },
                {
                    "cargainicial", new List<string> {
                        "~/Content/Home/CargaInicial.css"
                    }
                }
            };
        }

        /// <summary>
        /// Goes to ElijeEmpresa only when SESSION_EMPRESA is present but empty and SESSION_TIPO is
        /// "SISTEMA". Every other case goes to ElijeModulo, including a missing SESSION_EMPRESA.
        /// </summary>
        public ActionResult Index()
        {
            if (Session["SESSION_EMPRESA"] != null)
            {
                if ((Session["SESSION_EMPRESA"].ToString() == "") && (Session["SESSION_TIPO"].ToString() == "SISTEMA"))
                    return RedirectToAction("ElijeEmpresa", "Home");
            }

            return RedirectToAction("ElijeModulo", "Home");
        }

        public ActionResult ElijeEmpresa(string id)
        {
            // A non-null id means a company was chosen. Without one, the selection page is
            // rendered instead.
            if(id!=null)
            {
                // agregar session_empresa y variable cookie
                Session.Add("SESSION_EMPRESA", id);
                // The id is stored in a cookie as well as in the session, under the same key.
                Utils.SetValueOfCookieBase("SESSION_EMPRESA", id);
                return RedirectToAction("ElijeModulo", "Home");
            }
            else
            {
                ViewBag.Title = "Elije tu Empresa";
                return Content(Theme.GetViewLayoutTemplate(ViewData));
            }
        }

        /// <summary>
        /// Repeats the check in Index, so a "SISTEMA" user with an empty company is sent back to
        /// ElijeEmpresa even when this action is reached directly.
        /// </summary>
        public ActionResult ElijeModulo()
        {
            if (Session["SESSION_EMPRESA"] != null)
            {
                if ((Session["SESSION_EMPRESA"].ToString() == "") && (Session["SESSION_TIPO"].ToString() == "SISTEMA"))
                    return RedirectToAction("ElijeEmpresa", "Home");
            }

            ViewBag.Title = "Elije tu Módulo";

            // One petition: the "script" item names the script to run, and the other items are its
            // parameters, read from the session.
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
                                value = "gbl_obtener_modulos_por_usuario"
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodUsuario",
                                value = Session["SESSION_ID"]
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodEmpresa",
                                value = Session["SESSION_EMPRESA"]
                            }
                        }
                    }
                }
            };

            List<ClientResponse> responses = clientRequest.Execute();

            // Only the first response is used because the request holds exactly one petition.
            return Content(Theme.GetViewLayoutTemplate(ViewData, responses[0]));
        }

        /// <summary>
        /// Sends two petitions in one request, one per script. Both get the same user, module and
        /// company, so the response list holds one result per petition, in order.
        /// </summary>
        public ActionResult ElijeOpcion(string id)
        {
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
                                value = "gbl_obtener_menu_modulo"
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodUsuario",
                                value = Session["SESSION_ID"]
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodModulo",
                                value = "/" + id
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodEmpresa",
                                value = Session["SESSION_EMPRESA"]
                            }
                        }
                    },
                    new ClientRequest.Petition
                    {
                        items = new List<ClientRequest.Petition.ItemPetition>
                        {
                            new ClientRequest.Petition.ItemPetition {
                                name = "script",
                                value = "gbl_obtener_opciones_modulo"
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodUsuario",
                                value = Session["SESSION_ID"]
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodModulo",
                                value = "/" + id
                            },
                            new ClientRequest.Petition.ItemPetition {
                                name = "CodEmpresa",
                                value = Session["SESSION_EMPRESA"]
                            }
                        }
                    }
                }
            };

            List<ClientResponse> responses = clientRequest.Execute();

            // The whole response list goes to the template, not just the first item, together with
            // the "aceAdmin" and "empty" arguments.
            return Content(Theme.GetViewLayoutTemplate(ViewData, responses, "aceAdmin", "empty"));
        }

        /// <summary>
        /// Renders without running any script. Its scripts and stylesheet come from the
        /// constructor's cargainicial entries.
        /// </summary>
        public ActionResult CargaInicial()
        {
            ViewBag.Title = "Carga Inicial de Información";
            return Content(Theme.GetViewLayoutTemplate(ViewData));
        }
    }
}
