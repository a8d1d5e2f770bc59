<%@ Application Inherits="CydeTia.MvcApplication" Language="C#" %>
