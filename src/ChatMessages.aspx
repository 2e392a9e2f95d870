<%@ Page Language="C#" Inherits="FrontEnd_ChatMessages" ContentType="text/plain" %>
