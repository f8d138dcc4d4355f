<%@ Application Codebehind="Global.asax.cs" Inherits="Project.MvcApplication" Language="C#" %>
