<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html>
<body>
  <form id="frmLookup" runat="server">
    <asp:GridView id="grdLookup" runat="server" />
    <asp:Button id="btnOK" Text="OK" runat="server" />
  </form>
</body>
</html>
