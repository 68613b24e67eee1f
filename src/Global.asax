<%@ Application Codebehind="Global.asax.cs" Inherits="Minicompte.WCF.Global" Language="C#" %>
