using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
namespace Welririx.Billing
{
    /// <summary>
    /// Cancel ReBill popup page.
    /// This popup should not be used directly, but should be 
    /// called from other applets.
    /// </summary>
	public class CancelReBillPopup : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Left empty because all of the work is done by CancelReBillPopupApplet.
		/// </summary>
		private void Page_Load( object sender, EventArgs e )
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is wired before the base
		/// page starts its own initialization.
		/// </summary>
		protected override void OnInit( EventArgs e )
		{
			InitializeComponent();
            base.OnInit( e );
		}
		
		private void InitializeComponent()
		{
			this.Load += new EventHandler(Page_Load);
		}
	}
}
