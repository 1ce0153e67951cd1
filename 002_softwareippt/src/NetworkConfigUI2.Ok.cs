using System;
using System.Windows.Forms;

namespace software_ippt {
	public partial class NetworkConfigUI2 {
		public NetworkConfigUI2() {
			InitializeComponent();
			// button_Ok_Click decides the result: a button's own DialogResult closes a modal
			// dialog under Mono before the Click handler can keep it open.
			button_Ok.DialogResult = DialogResult.None;
			// OK starts disabled while the first address box is empty.
			VerifyControls();
		}

		// -----------------------------------------------------------------------------
		// button_Ok_Click()
		// -----------------------------------------------------------------------------
		// 機能概要
		//	Checks both addresses against mValidationRule. A wrong one gets the error icon and
		//	the dialog stays open; otherwise both are stored and the dialog closes with OK.
		// -----------------------------------------------------------------------------
		private void button_Ok_Click(object sender, System.EventArgs e) {
			InvalidInput = false;
			mErrorProvider.SetError(text_Pbx, String.Empty);
			mErrorProvider.SetError(text_Pbx_2nd, String.Empty);

			if (!mValidationRule.IsMatch(text_Pbx.Text)) {
				mErrorProvider.SetError(text_Pbx, mErrorStringIpFormat);
				InvalidInput = true;
			}
			// The second address may stay empty.
			if (text_Pbx_2nd.Text.Length != 0 && !mValidationRule.IsMatch(text_Pbx_2nd.Text)) {
				mErrorProvider.SetError(text_Pbx_2nd, mErrorStringIpFormat);
				InvalidInput = true;
			}

			if (InvalidInput) {
				return;
			}

			mIpAddress		= text_Pbx.Text;
			mIpAddress_2nd	= text_Pbx_2nd.Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
