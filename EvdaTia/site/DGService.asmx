<%@ WebService Language="C#" Class="EvdaTia.DGService" %>
