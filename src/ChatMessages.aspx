<%@ Page Language="C#" Inherits="FrontEnd_ChatMessages" %>
