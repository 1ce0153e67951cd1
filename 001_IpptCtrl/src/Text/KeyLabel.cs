/*
 * Windows Forms control that shows a flexible key as a small number box beside a text label inside
 * a bordered panel, with the number on the left or the right. The text is trimmed, and when it
 * measures wider than its label it is cut and ended with an ellipsis. Setters that affect
 * placement call RefreshLayout, which sets the label bounds and then truncates. SetState and
 * ResetState set a batch flag so that several values cost only one layout pass. Double-clicking
 * the text label raises EditRequested with the key number and the full text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IpptCtrl.Buttons;

namespace IpptCtrl.Text
{
	public class KeyLabel : IpptCtrl.BaseUserControl
	{
		private const int DEFAULT_CONTROL_WIDTH = 78;	
		private const int DEFAULT_CONTROL_HEIGHT = 24;
		private const float DEFAULTP_LABEL_WIDTH = 0.75F;
		private const float DEFAULTP_NUMBER_WIDTH = 0.25F;
		private const string ELLIPSIS = "...";

		#region Fields
		public enum LayoutAlign
		{
			Unknown,
			Left,
			Right
		}
		public delegate void EditRequestedHandler(int inKeyNumber, string inKeyLabel);

		protected bool mIsEditing = false;
		protected bool mIsBatchedUpdate = false;

		protected bool mIsNumbered = true;
		protected bool mIsOverrideNumbered = true;

		protected string mValText = string.Empty;
		protected int mValNumber = 0;

		protected LayoutAlign mLayout;

		protected System.Windows.Forms.Panel mPanelBorder;
		protected System.Windows.Forms.Label mLabelNumber;
		protected System.Windows.Forms.Label mLabelText;

		public event  EditRequestedHandler EditRequested = null;

		#endregion

		#region Properties

		public string Text
		{
			get
			{
				return mValText;
			}
			set
			{
				// Null is ignored and the stored text is trimmed, so " A " is kept as "A". The
				// comparison uses the untrimmed value, so such input still triggers a layout.
				if(value!=mValText && value!=null)
				{
					mValText = value.Trim();

					if(!mIsBatchedUpdate)
					{
						this.RefreshLayout();
					}
				}
			}
		}

		public int Number
		{
			set
			{
				if(value!=mValNumber)
				{
					mValNumber = value;
					// Writes straight to the number label without a layout pass, because the
					// number's size and placement do not depend on its value.
					mLabelNumber.Text = mValNumber.ToString();
				}
			}
			get
			{
				return mValNumber;
			}
		}

		public bool Numbered
		{
			set
			{
				if(value!=mIsNumbered)
				{
					mIsNumbered = value;
					if(!mIsBatchedUpdate)
					{
						this.RefreshLayout();
					}
				}
			}
			get
			{
				return mIsNumbered;
			}
		}

		public bool OverrideNumbered
		{
			set
			{
				if(value!=mIsOverrideNumbered)
				{
					mIsOverrideNumbered = value;
					if(!mIsBatchedUpdate)
					{
						this.RefreshLayout();
					}
				}
			}
			get
			{
				return mIsOverrideNumbered;
			}
		}

		public Color ForeColor
		{
			set
			{
				// Both labels are kept in one colour, and the text label's colour is the one read
				// back and compared.
				if(value!=mLabelText.ForeColor)
				{
					mLabelText.ForeColor = value;
					mLabelNumber.ForeColor = value;
				}
			}
			get
			{
				return mLabelText.ForeColor;
			}
		}

		public Color BackColor
		{
			set
			{
				if(value!=mLabelText.BackColor)
				{
					mLabelText.BackColor = value;
					mLabelNumber.BackColor = value;
				}
			}
			get
			{
				return mLabelText.BackColor;
			}
		}
		public LayoutAlign Alignment
		{
			set
			{
				if(value!=mLayout)
				{
					mLayout = value;

					if(!mIsBatchedUpdate)
					{
						this.RefreshLayout();
					}
				}
			}
			get
			{
				return mLayout;
			}
		}
		#endregion
	
		#region Methods
		/// <summary>
		/// constructors
		/// </summary>
		/// <param name="inAlignment"></param>
		public KeyLabel(LayoutAlign inAlignment)
		{
			this.InitializeComponent();
			
			// Replaces the designer's 96x40 size with the 78x24 that the layout rectangles are
			// built for.
			this.Size = new Size(DEFAULT_CONTROL_WIDTH, DEFAULT_CONTROL_HEIGHT);
			
			// Unknown is mapped to Left. Because mLayout starts as Unknown, the Alignment setter
			// then sees a change and runs the first RefreshLayout, which replaces the designer's
			// placeholder text.
			if(inAlignment==LayoutAlign.Unknown)
			{
				inAlignment=LayoutAlign.Left;
			}

			this.Alignment = inAlignment;
		}
		
		protected void RefreshLayout()
		{
			if(this.mLayout==LayoutAlign.Left)
			{
				this.mLabelText.TextAlign = ContentAlignment.MiddleLeft;

				// The number shows when numbering is on, or when OverrideNumbered is set and the
				// text is empty, so a key with no label still displays its number.
				if(this.mIsNumbered || (this.mIsOverrideNumbered && this.mValText.Length==0))
				{
					//set number and label infor visible
					this.mLabelNumber.Visible = true;
					// The 19 pixels for the number plus 58 for the text fill 77 of the 78 pixel
					// width.
					this.mLabelNumber.Bounds = new Rectangle(0,0,19,DEFAULT_CONTROL_HEIGHT);
					this.mLabelText.Bounds = new Rectangle(this.mLabelNumber.Width,0,58,DEFAULT_CONTROL_HEIGHT);
				}
				else
				{
					// Without the number the text takes the whole width and is centred, replacing
					// the left alignment set above.
					this.mLabelText.TextAlign = ContentAlignment.MiddleCenter;
					this.mLabelNumber.Visible = false;
					this.mLabelText.Bounds = new Rectangle(0,0,DEFAULT_CONTROL_WIDTH,DEFAULT_CONTROL_HEIGHT);
				}
			}
			else if(this.mLayout==LayoutAlign.Right)
			{
				this.mLabelText.TextAlign = ContentAlignment.MiddleRight;
				if(this.mIsNumbered || (this.mIsOverrideNumbered && this.mValText.Length==0))
				{
					this.mLabelNumber.Visible = true;
					this.mLabelText.Bounds = new Rectangle(0,0, 58, DEFAULT_CONTROL_HEIGHT);
					this.mLabelNumber.Bounds = new Rectangle(this.mLabelText.Width, 0,19, DEFAULT_CONTROL_HEIGHT);
				}
				else
				{
					this.mLabelText.TextAlign = ContentAlignment.MiddleCenter;
					this.mLabelNumber.Visible = false;
					this.mLabelText.Bounds = new Rectangle(0,0,DEFAULT_CONTROL_WIDTH,DEFAULT_CONTROL_HEIGHT);
				}
			}

			// Truncation runs after the bounds are set because it measures against the text
			// label's new width. An Unknown layout skips the bounds and only truncates.
			this.TruncateText();
		}

		protected void TruncateText()
		{
			if(this.mValText == null)
			{
				this.mValText = string.Empty;
			}
			
			// Measuring uses a Graphics for the control's window, so the control's handle is
			// created here if it does not exist yet.
			Graphics lGraph = Graphics.FromHwnd(this.Handle);

			SizeF lEllipsisText = lGraph.MeasureString(KeyLabel.ELLIPSIS, this.mLabelText.Font);
			SizeF lActualText = lGraph.MeasureString(this.mValText, mLabelText.Font);

			if(lActualText.Width>mLabelText.Width)
			{
				// This is the room left for characters once space for the ellipsis is reserved.
				float lDesiredWidth = mLabelText.Width - lEllipsisText.Width;
				string lTemp = string.Empty;
				float lWidth = 0;
				int lIndex = 0;

				for(lIndex = 0;lIndex<this.mValText.Length;lIndex++)
				{
					lTemp += mValText[lIndex];
					lWidth = lGraph.MeasureString(lTemp, mLabelText.Font).Width;
					// lIndex stops at the first character that overflows, so Substring keeps only
					// the characters before it. For example, a 58 pixel label with a 12 pixel
					// ellipsis gives a limit of 46. If six characters measure 44 and seven measure
					// 49, the label shows the first six plus "...".
					if(lWidth>lDesiredWidth)
					{
						break;
					}
				}
				this.mLabelText.Text = this.mValText.Substring(0, lIndex) + KeyLabel.ELLIPSIS;
			}
			else
			{
				this.mLabelText.Text = this.mValText;
			}

			//release resources
			lGraph.Dispose();
		}

		public void SetState(int inNumber, string inText, bool inIsNumbered)
		{
			// The flag makes Text and Numbered skip their own layout passes, and the single
			// RefreshLayout after clearing it applies both.
			this.mIsBatchedUpdate = true;
			this.Number = inNumber;
			this.Text = inText;
			this.Numbered = inIsNumbered;
			this.mIsBatchedUpdate = false;
			this.RefreshLayout();
		}

		public void SetState(int inNumber, string inText, bool inIsNumbered, Color inFore, Color inBack)
		{
			// Colours apply to the labels directly and need no layout, so they are set outside the
			// batched update.
			this.ForeColor = inFore;
			this.BackColor = inBack;
			this.SetState(inNumber, inText, inIsNumbered);
		}
		
		public void ResetState()
		{
			this.mIsBatchedUpdate = true;
			// The number is kept as it is; the overload taking a number replaces it as well.
			this.Numbered = true;
			this.Text = string.Empty;
			this.ForeColor = Color.Black;
			this.BackColor = Color.Gainsboro;
			this.mIsBatchedUpdate = false;
			this.RefreshLayout();
		}

		public void ResetState(int inNumber)
		{
			this.mIsBatchedUpdate = true;
			this.Number = inNumber;
			this.mIsBatchedUpdate = false;
			this.ResetState();
		}

		public void SetToolTip(ToolTip inToolTip, string inCaption)
		{
			// Only the text label gets the tooltip; the number box does not.
			inToolTip.SetToolTip(this.mLabelText, inCaption);
		}

		public void SetContextMenu(ContextMenu inContextMenu)
		{
			// The menu is attached to the text label only, so right-clicking the number box does
			// not open it.
			this.mLabelText.ContextMenu = inContextMenu;
		}
		#endregion

		#region Component UI Designer events
		private void InitializeComponent()
		{
			this.mPanelBorder = new System.Windows.Forms.Panel();
			this.mLabelNumber = new System.Windows.Forms.Label();
			this.mLabelText = new System.Windows.Forms.Label();
			this.mPanelBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// mPanelBorder
			// 
			this.mPanelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mPanelBorder.Controls.Add(this.mLabelNumber);
			this.mPanelBorder.Controls.Add(this.mLabelText);
			this.mPanelBorder.Location = new System.Drawing.Point(0,0);
			this.mPanelBorder.Name = "mPanelBorder";
			this.mPanelBorder.Size = new System.Drawing.Size(KeyLabel.DEFAULT_CONTROL_WIDTH, KeyLabel.DEFAULT_CONTROL_HEIGHT);
			this.mPanelBorder.TabIndex = 0;
			// 
			// mLabelNumber
			// 
			this.mLabelNumber.Font = new System.Drawing.Font("Arial", 7.0F);
			this.mLabelNumber.Location = new System.Drawing.Point(0,0);
			this.mLabelNumber.Name = "mLabelNumber";
			this.mLabelNumber.Size = new System.Drawing.Size(20, KeyLabel.DEFAULT_CONTROL_HEIGHT);
			this.mLabelNumber.TabIndex = 0;
			this.mLabelNumber.Text = "0";
			this.mLabelNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// mLabelText
			// 
			this.mLabelText.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mLabelText.Font = new System.Drawing.Font("Arial", 8.0F, System.Drawing.FontStyle.Bold);
			this.mLabelText.Location = new System.Drawing.Point(20, 0);
			this.mLabelText.Name = "mLabelText";
			this.mLabelText.Size = new System.Drawing.Size(58, KeyLabel.DEFAULT_CONTROL_HEIGHT);
			this.mLabelText.TabIndex = 0;
			this.mLabelText.Text = "Text";
			this.mLabelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mLabelText.DoubleClick += new System.EventHandler(this.OnLabelDblClick);
			// 
			// KeyLabel
			// 
			this.Controls.Add(this.mPanelBorder);
			this.Name = "KeyLabel";
			this.Size = new System.Drawing.Size(96, 40);
			this.mPanelBorder.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event handlers
		private void OnLabelDblClick(object sender, System.EventArgs e)
		{
			//notify of the event
			if(this.EditRequested!=null)
			{
				// Passes the stored full text, not the possibly truncated text shown on screen.
				EditRequested(this.Number, this.Text);
			}
		}
		#endregion
	}
}
