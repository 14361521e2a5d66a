<%@ Application Inherits="EvdaTia.Global" Language="C#" %>
