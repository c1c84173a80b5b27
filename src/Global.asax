<%@ Application Codebehind="Global.asax.cs" Inherits="Norvovex.Cms.MvcApplication" Language="C#" %>
