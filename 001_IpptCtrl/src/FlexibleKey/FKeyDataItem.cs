/*
 * Holds the display data for one flexible key and reports edits through DataItemChanged, passing
 * the key number. That data is a label, a second label, a number, colours, a numbering flag and
 * LED state. Each notifying setter fires only when the key number is not -1 and IsBatchedUpdated
 * is false, so an item can be filled before it is numbered, or during a batch, without any
 * notification. LEDColor and LEDMode never notify on their own. The SetLEDBlink methods change
 * them and then set IsLEDBlink, which sends the single notification.
 */
using System.Drawing;
using IpptCtrl.Buttons;

namespace IpptCtrl.FlexibleKey
{
	public class FKeyDataItem
	{
		#region Fields
		/// <summary>
		/// Receives the key number of the item whose data changed, so one handler can serve many
		/// items.
		/// </summary>
		public delegate void DataItemChangedHandler(int inKeyNumber);
		protected string mKeyLabel = string.Empty;
		protected string mKeyLabelPbx = string.Empty;
		protected int mKeyNumber = -1;
		protected bool mIsDataFromPbx = false;
		protected bool mIsNumbered = true;
		protected Color mForeColor = Color.Black;
		protected Color mBackColor = Color.Gainsboro;

		protected bool mIsLEDBlink;
		protected MultiStateButton.ELedColors mLEDColor;
		protected MultiStateButton.EBlinkModes mLEDMode = MultiStateButton.EBlinkModes.MODE_CONSTANT;
		/// <summary>
		/// While this is true, setters store values silently. Setting it back to false sends
		/// nothing, so the owner has to refresh after a batch itself.
		/// </summary>
		protected bool mIsBatchedUpdated = false;

		public event DataItemChangedHandler DataItemChanged = null;
		#endregion

		#region Properties
		public string Label
		{
			set
			{
				if(mKeyLabel!=value)
				{
					mKeyLabel = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mKeyLabel;
			}
		}
		public string LabelPbx
		{
			set
			{
				if(mKeyLabelPbx!=value)
				{
					mKeyLabelPbx = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mKeyLabelPbx;
			}
		}
		public int Number
		{
			set
			{
				// Changing from -1 to 5 notifies with 5, while setting -1 notifies nothing, so -1
				// marks an item that is not bound to a key.
				if(mKeyNumber!=value)
				{
					mKeyNumber = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mKeyNumber;
			}
		}
		public bool IsDataFromPbx
		{
			set
			{
				if(mIsDataFromPbx!=value)
				{
					mIsDataFromPbx = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mIsDataFromPbx;
			}
		}
		public bool IsNumbered
		{
			set
			{
				if(mIsNumbered!=value)
				{
					mIsNumbered = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mIsNumbered;
			}
		}
		public Color ForeColor
		{
			set
			{
				if(mForeColor!=value)
				{
					mForeColor = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mForeColor;
			}
		}
		public Color BackColor
		{
			set
			{
				if(mBackColor!=value)
				{
					mBackColor = value;
					if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
						DataItemChanged(mKeyNumber);
				}
			}
			get
			{
				return mBackColor;
			}
		}

		public bool IsLEDBlink
		{
			set
			{
				// Unlike the other setters there is no equality check, so every assignment
				// notifies. SetLEDBlinkStart relies on this to report a new colour or mode even
				// when the LED was already blinking.
				mIsLEDBlink = value;
				if(DataItemChanged!=null && mKeyNumber!=-1 && mIsBatchedUpdated==false)
					DataItemChanged(mKeyNumber);
			}
			get
			{
				return mIsLEDBlink;
			}
		}
		public MultiStateButton.ELedColors LEDColor
		{
			set
			{
				// No notification here; listeners see the change only after a later notifying
				// setter such as IsLEDBlink.
				if(value!=mLEDColor)
				{
					mLEDColor = value;
				}
			}
			get
			{
				return mLEDColor;
			}
		}
		public MultiStateButton.EBlinkModes LEDMode
		{
			set
			{
				if(mLEDMode!=value)
				{
					mLEDMode = value;
				}
			}
			get
			{
				return mLEDMode;
			}
		}

		public bool IsBatchedUpdated
		{
			set
			{
				mIsBatchedUpdated = value;
			}
			get
			{
				return mIsBatchedUpdated;
			}
		}

		#endregion

		#region Methods
		public FKeyDataItem()
		{
		}

		public void SetLEDBlinkStart(MultiStateButton.ELedColors inColor, 
									MultiStateButton.EBlinkModes inMode)
		{
			// Colour and mode are stored first and silently, so the notification raised by
			// IsLEDBlink already sees the complete new LED state.
			this.LEDColor = inColor;
			this.LEDMode = inMode;
			this.IsLEDBlink = true;
		}

		public void SetLEDBlinkStop(MultiStateButton.ELedColors inColor)
		{
			// Only the colour is stored here; the blink mode is left as it was while IsLEDBlink
			// set to false sends the notification.
			this.LEDColor = inColor;
			this.IsLEDBlink = false;
		}
		#endregion
	}
}
