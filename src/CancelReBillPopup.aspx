<%@ Page Language="C#" Inherits="Welririx.Billing.CancelReBillPopup" %>
<html>
<body>
  <form id="frmCancelReBill" runat="server">
    Bill type <asp:TextBox id="ebBillType" runat="server" /> <asp:Button id="btnBillTypePopup" Text="..." runat="server" /><br />
    Account class <asp:TextBox id="ebAccountClass" runat="server" /> <asp:Button id="btnAccountClassPopup" Text="..." runat="server" /><br />
    From <asp:TextBox id="ebBillingFromDate" runat="server" /> To <asp:TextBox id="ebBillingToDate" runat="server" /><br />
    Adjustment <asp:Label id="lblAdjustmentAmount" runat="server" />
    <asp:Panel id="nbCancelReBill" runat="server">
      <asp:Button id="btnCalculateAdjustment" Text="Calculate Adjustment" runat="server" />
      <asp:Button id="btnGenerate" Text="Generate" runat="server" />
    </asp:Panel>
  </form>
</body>
</html>
