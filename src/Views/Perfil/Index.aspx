<%@ Page Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="System.Web.Mvc.Html" %>
<!DOCTYPE html>
<html>
<head><title>Perfil</title></head>
<body>
    <%= Html.ActionLink("Mi Cuenta", "MiCuenta") %> | <%= Html.ActionLink("Administrar usuarios", "MisUsuarios") %>
</body>
</html>
