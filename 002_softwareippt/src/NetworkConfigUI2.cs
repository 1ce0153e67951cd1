/*
 * Lets the user enter a first and second PBX IP address in a fixed-size dialog. Typing in the
 * first box runs VerifyControls, which enables OK only while that box is non-empty.
 * InitializeLanguageSet replaces the designer text with localized strings. Each visibility change
 * pulls the form to the front.
 */
using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using IpptCtrl;

namespace software_ippt {
	public partial class NetworkConfigUI2 : System.Windows.Forms.Form {
		private CLangController mLangController = null;
		bool	InvalidInput = true;					// 設定値無効フラグ

		// 正規表現によるIPアドレス形式の確認
		private Regex	mValidationRule	= new Regex( "^((\\d{1,2}|[0-1][0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}(\\d{1,2}|[0-1][0-9]{2}|2[0-4][0-9]|25[0-5])$" );

		// エラープロバイダ
		private ErrorProvider mErrorProvider;
		private string		mErrorStringIpFormat;

		#region フォームデザイナで作成したステートメント
		private System.Windows.Forms.GroupBox grpPbx;
		private System.Windows.Forms.Label label_PbxInfo;
		public System.Windows.Forms.TextBox text_Pbx;
		public System.Windows.Forms.TextBox text_Pbx_2nd;
		private System.Windows.Forms.Label label_PbxIp;
		private System.Windows.Forms.Label label_PbxIp_2nd;
		private System.Windows.Forms.Button button_Ok;
		private System.Windows.Forms.Button button_Cancel;
		public string mIpAddress;
		public string mIpAddress_2nd;
		private System.ComponentModel.Container components = null;
		#endregion

#region 多言語対応
		/// <summary>
		/// With a null controller nothing changes and the designer's English text stays. The
		/// controls must already exist, because their Text is written directly.
		/// </summary>
		public void	 InitializeLanguageSet( CLangController in_lc ) {
			if ( null != in_lc ) {
				mLangController = in_lc;

				// フォームの表示テキスト
				this.Text	 = in_lc.GetItem( "main_gui", "G32" );

				button_Ok.Text		= in_lc.GetItem( "main_gui", "K1" );
				button_Cancel.Text	= in_lc.GetItem( "main_gui", "K2" );

				// グループボックスのテキスト
				grpPbx.Text	= in_lc.GetItem( "main_gui", "G4" );

				// ラベルのテキスト
				label_PbxInfo.Text		= in_lc.GetItem( "main_gui", "G5" );
				// Stored in a field rather than assigned to a control, so it stays null when no
				// controller was supplied.
				mErrorStringIpFormat	= in_lc.GetItem( "main_gui", "P7" );
				label_PbxIp.Text		= in_lc.GetItem( "main_gui", "G34" );
				label_PbxIp_2nd.Text	= in_lc.GetItem( "main_gui", "G35" );
			}
		}
#endregion

		/// <summary>
		/// 使用されているリソースに対後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing) {
			// When called from a finalizer (disposing false), the component container is left
			// alone and only the base form is released.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NetworkConfigUI2));
			this.grpPbx = new System.Windows.Forms.GroupBox();
			this.label_PbxIp_2nd = new System.Windows.Forms.Label();
			this.label_PbxIp = new System.Windows.Forms.Label();
			this.text_Pbx = new System.Windows.Forms.TextBox();
			this.text_Pbx_2nd = new System.Windows.Forms.TextBox();
			this.label_PbxInfo = new System.Windows.Forms.Label();
			this.button_Ok = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.components = new System.ComponentModel.Container();
			this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.grpPbx.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpPbx
			// 
			this.grpPbx.Controls.Add(this.label_PbxIp_2nd);
			this.grpPbx.Controls.Add(this.label_PbxIp);
			this.grpPbx.Controls.Add(this.text_Pbx);
			this.grpPbx.Controls.Add(this.text_Pbx_2nd);
			this.grpPbx.Controls.Add(this.label_PbxInfo);
			this.grpPbx.Location = new System.Drawing.Point(8, 6);
			this.grpPbx.Name = "grpPbx";
			this.grpPbx.Size = new System.Drawing.Size(412, 138);
			this.grpPbx.TabIndex = 0;
			this.grpPbx.TabStop = false;
			this.grpPbx.Text = "PBX setting";
			// 
			// label_PbxIp_2nd
			// 
			this.label_PbxIp_2nd.Location = new System.Drawing.Point(40, 84);
			this.label_PbxIp_2nd.Name = "label_PbxIp_2nd";
			this.label_PbxIp_2nd.Size = new System.Drawing.Size(160, 23);
			this.label_PbxIp_2nd.TabIndex = 0;
			this.label_PbxIp_2nd.Text = "Second:";
			this.label_PbxIp_2nd.UseMnemonic = false;
			// 
			// label_PbxIp
			// 
			this.label_PbxIp.Location = new System.Drawing.Point(40, 52);
			this.label_PbxIp.Name = "label_PbxIp";
			this.label_PbxIp.Size = new System.Drawing.Size(160, 23);
			this.label_PbxIp.TabIndex = 0;
			this.label_PbxIp.Text = "First:";
			this.label_PbxIp.UseMnemonic = false;
			// 
			// text_Pbx
			// 
			this.text_Pbx.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.text_Pbx.Location = new System.Drawing.Point(200, 52);
			this.text_Pbx.MaxLength = 255;
			this.text_Pbx.Name = "text_Pbx";
			this.text_Pbx.Size = new System.Drawing.Size(136, 20);
			this.text_Pbx.TabIndex = 1;
			this.text_Pbx.Text = "";
			this.text_Pbx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.text_Pbx.TextChanged += new System.EventHandler(this.Events_External);
			// 
			// text_Pbx_2nd
			// 
			this.text_Pbx_2nd.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.text_Pbx_2nd.Location = new System.Drawing.Point(200, 84);
			this.text_Pbx_2nd.MaxLength = 255;
			this.text_Pbx_2nd.Name = "text_Pbx_2nd";
			this.text_Pbx_2nd.Size = new System.Drawing.Size(136, 20);
			this.text_Pbx_2nd.TabIndex = 2;
			this.text_Pbx_2nd.Text = "";
			this.text_Pbx_2nd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label_PbxInfo
			// 
			this.label_PbxInfo.Location = new System.Drawing.Point(12, 20);
			this.label_PbxInfo.Name = "label_PbxInfo";
			this.label_PbxInfo.Size = new System.Drawing.Size(388, 44);
			this.label_PbxInfo.TabIndex = 0;
			this.label_PbxInfo.Text = "Specify the IP address of the IP extension card installed in PBX:";
			this.label_PbxInfo.UseMnemonic = false;
			// 
			// button_Ok
			// 
			this.button_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_Ok.Location = new System.Drawing.Point(266, 152);
			this.button_Ok.Name = "button_Ok";
			this.button_Ok.TabIndex = 1;
			this.button_Ok.Text = "OK";
			this.button_Ok.Click += new System.EventHandler(this.button_Ok_Click);
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Location = new System.Drawing.Point(344, 152);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "Cancel";
			// 
			// mErrorProvider
			// 
			this.mErrorProvider.ContainerControl = this;
			// 
			// NetworkConfigUI2
			// 
			this.AcceptButton = this.button_Ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button_Cancel;
			this.ClientSize = new System.Drawing.Size(427, 188);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_Ok);
			this.Controls.Add(this.grpPbx);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NetworkConfigUI2";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Network Setting";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChange);
			this.grpPbx.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired only to the first box's TextChanged, so edits to the second box never re-run the
		/// check.
		/// </summary>
		private void Events_External(object sender, System.EventArgs e) {
			VerifyControls();
		}

		// -----------------------------------------------------------------------------
		// VerifyControls()
		// -----------------------------------------------------------------------------
		// 機能概要
		//	各コントロールの入力値を調べ、Okボタンを制御する。
		// -----------------------------------------------------------------------------
		// 返還値 ： void
		// -----------------------------------------------------------------------------
		private void VerifyControls() {
			bool EnableOK = true;
			// Only emptiness is tested: "" disables OK, while "abc" enables it, since no format
			// check happens here.
			if (text_Pbx.Text == null || text_Pbx.Text == String.Empty || text_Pbx.Text.Length == 0) {
				EnableOK = false;
			}
			this.button_Ok.Enabled = EnableOK;
		}

		private void OnVisibleChange(object sender, EventArgs e) {
			this.BringToFront();
			// Setting TopMost true then false lifts the window above others without leaving it
			// pinned on top.
			this.TopMost = true;
			this.TopMost = false;
			this.Activate();
		}
	}
}
