/*
 * Shows 24 function-key slots, each a label with an LED button, in two columns over a data list of
 * 24 or 48 key items. Setting ProductType to a known type runs Initialize, which builds the page
 * controller, the data array and the matching config dialog. SetupObjects then creates the slots,
 * the data items, the page controls and the clipping region. Data reaches mItemList through the
 * SetData overloads, SetDataPbx or the config dialog, and OnDataItemChanged copies it to the slot
 * whose label carries the same one-based number before raising DataUpdated. The page switch maps
 * the slots onto another range of items, and menus and edits find their item again through each
 * label's Number.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using IpptCtrl.Display;
using IpptCtrl.Buttons;
using IpptCtrl.Text;


namespace IpptCtrl.FlexibleKey
{
    public class FKeyGroup : BaseUserControl
    {
        /// <summary>
        /// Key counts per product, and the on-screen grid. FKEY_DISPLAY_KEYS equals FKEY_COLUMNS
        /// times FKEY_ROWS (2 x 12 = 24).
        /// </summary>
        private const int FKEY_NT136_KEYS = 24;
        private const int FKEY_NT366_KEYS = 48;
        private const int FKEY_DISPLAY_KEYS = 24;
        private const int FKEY_COLUMNS = 2;
        private const int FKEY_ROWS = 12;
        /// <summary>
        /// Tool tip timings in milliseconds, applied once in InitializeCustomComponents.
        /// </summary>
        private const int AUTOMATICDELAY = 200;
        private const int AUTOPOPDELAY = 5000;
        private const int INITIALDELAY = 200;
        private const int RESHOWDELAY = 40;

        /// <summary>
        /// Stays Unknown until ProductType is set, and the setter never accepts Unknown. So the
        /// arrays, page controller and dialog stay null until a known type has been set.
        /// </summary>
        private FKeyProductType mProductType = FKeyProductType.Unknown;
        /// <summary>
        /// mKeyList always holds FKEY_DISPLAY_KEYS on-screen slots. mItemList holds one data item
        /// per key the product supports. A slot's Label.Number is the one-based key number of the
        /// item it shows, so its item index is Number - 1, and it is 0 while the slot is blanked by
        /// a page switch.
        /// </summary>
        private FKeyGroupItem[] mKeyList;
        private FKeyDataItem[] mItemList;

        /// <summary>
        /// Recreated by each Initialize to match the product type, and reused for every edit.
        /// </summary>
        private IpptCtrl.Forms.FKeyConfigBaseForm mConfigDialog;
        private FKeyPageController mPageController;

        private ToolTip mToolTip;
        private ContextMenu mContextMenu;
        private MenuItem mContextMenu_Edit;
        private MenuItem mContextMenu_Delete;

        private MultiStateControl mPageIndicator;
        private StandardButton mPageSwitchButton;

        /// <summary>
        /// Text set by SetMessageText and SetConfigForm is kept here, so a dialog created by a
        /// later Initialize receives the same text.
        /// </summary>
        private string mTextDeleteCaption = string.Empty;
        private string mTextDeleteMessage = string.Empty;
        private string mTextConfigTitle = string.Empty;
        private string mTextLabelUser = string.Empty;
        private string mTextKeyNumber = string.Empty;
        private string mTextForeColor = string.Empty;
        private string mTextBackColor = string.Empty;
        private string mTextLabelPbx = string.Empty;
        private string mTextOK = string.Empty;
        private string mTextCancel = string.Empty;

        /// <summary>
        /// Slot index into mKeyList chosen by the last context-menu popup or by ViewEditWind, or -1
        /// when the popup matched no slot.
        /// </summary>
        private int mSelectedLabel;
        /// <summary>
        /// Array bounds cached by Initialize and used by every range check. Slots are 0..23, and
        /// items are 0..23 for NT136 or 0..47 otherwise.
        /// </summary>
        private int mKeyIndexMin;
        private int mKeyIndexMax;
        private int mItemIndexMin;
        private int mItemIndexMax;

        /// <summary>
        /// True only while the modal config dialog is open in OnEditRequested.
        /// </summary>
        protected bool mIsConfigShow;

        public FKeyProductType ProductType
        {
            get { return mProductType; }
            set
            {
                // Setting the current type again does nothing. A new type rebuilds every slot and
                // data item, so data set earlier is lost and must be set again.
                if (value != mProductType && value != FKeyProductType.Unknown)
                {
                    mProductType = value;
                    Initialize();
                }
            }
        }

        public UInt32 MaxKeyCount
        {
            // Reads the page controller, which exists only after ProductType has been set to a
            // known type.
            get { return mPageController.ItemsMax; }
        }

        private int KeyIndexMin
        {
            get { return mKeyIndexMin; }
            set { mKeyIndexMin = value; }
        }

        private int KeyIndexMax
        {
            get { return mKeyIndexMax; }
            set { mKeyIndexMax = value; }
        }

        private int ItemIndexMin
        {
            get { return mItemIndexMin; }
            set { mItemIndexMin = value; }
        }

        private int ItemIndexMax
        {
            get { return mItemIndexMax; }
            set { mItemIndexMax = value; }
        }

        public bool IsConfigShow
        {
            get { return mIsConfigShow; }
        }

        /// <summary>
        /// Creates only the parts that do not depend on the product type. The slots appear when
        /// ProductType is set.
        /// </summary>
        public FKeyGroup()
        {
            InitializeCustomComponents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Region is assigned by this control, so it is disposed here along with the menu,
                // tool tip and config dialog.
                if (this.Region != null)
                {
                    this.Region.Dispose();
                    this.Region = null;
                }
                if (mContextMenu != null)
                {
                    mContextMenu.Dispose();
                    mContextMenu = null;
                }
                if (mToolTip != null)
                {
                    mToolTip.Dispose();
                    mToolTip = null;
                }
                if (mConfigDialog != null)
                {
                    mConfigDialog.Dispose();
                    mConfigDialog = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// DataUpdated passes the zero-based item index after any item change, whether or not the
        /// item is displayed.
        /// </summary>
        public delegate void DataUpdateHandler(int inItemIndex, FKeyDataItem inDataItem);
        public event DataUpdateHandler DataUpdated;

        /// <summary>
        /// FKeyClicked passes the zero-based item index of the slot whose button got a left mouse
        /// down.
        /// </summary>
        public delegate void FKeyClickHandler(int inItemIndex);
        public event FKeyClickHandler FKeyClicked;

        public delegate void PageClickHandler();
        public event PageClickHandler PageClicked;

        /// <summary>
        /// These objects are created once and survive every Initialize, which clears Controls and
        /// adds the page button and indicator back.
        /// </summary>
        protected void InitializeCustomComponents()
        {
            //~ Tool Tips
            mToolTip = new ToolTip();
            mToolTip.AutomaticDelay = AUTOMATICDELAY;
            mToolTip.AutoPopDelay = AUTOPOPDELAY;
            mToolTip.InitialDelay = INITIALDELAY;
            mToolTip.ReshowDelay = RESHOWDELAY;

            //~ Context Menus
            mContextMenu = new ContextMenu();
            mContextMenu_Edit = new MenuItem();
            mContextMenu_Delete = new MenuItem();
            mContextMenu.MenuItems.Add(mContextMenu_Edit);
            mContextMenu.MenuItems.Add(mContextMenu_Delete);
            // The popup handler records which slot the menu opened over and enables Delete for
            // that slot.
            mContextMenu.Popup += new EventHandler(OnContextMenuPopup);

            mContextMenu_Edit.DefaultItem = true;
            mContextMenu_Edit.Index = 0;
            mContextMenu_Edit.Text = "Edit";
            mContextMenu_Edit.Click += new EventHandler(OnContextMenuEditClick);

            // Delete starts disabled, and each popup recomputes it.
            mContextMenu_Delete.Enabled = false;
            mContextMenu_Delete.Index = 1;
            mContextMenu_Delete.Text = "Delete";
            mContextMenu_Delete.Click += new EventHandler(OnContextMenuDeleteClick);

            //~ Page Control
            string[] lStateImage = { "page_00.png", "page_01.png", "page_02.png" };
            mPageIndicator = new MultiStateControl(lStateImage, 1, 0);

            //~ These are created here and added later depending on configuration
            mPageSwitchButton = new StandardButton("page_normal.png", null, "page_down.png", "page_disable.png");
            mPageSwitchButton.Click += new EventHandler(OnPageSwitchButtonClick);
        }

        protected void Initialize()
        {
            // Removes the previous slots and page controls before the lists are rebuilt for the
            // new type.
            this.Controls.Clear();

            mPageController = new FKeyPageController();
            mKeyList = new FKeyGroupItem[FKEY_DISPLAY_KEYS];
            // The old dialog is disposed before the reference is replaced below.
            if (mConfigDialog != null)
            {
                mConfigDialog.Dispose();
            }

            //~ Customize objects based on product type
            if (mProductType == FKeyProductType.NT136)
            {
                mItemList = new FKeyDataItem[FKEY_NT136_KEYS];
                mConfigDialog = new IpptCtrl.Forms.FKeyConfigNT136();
                // NT136 has as many items as slots, so the paging controls are disabled. The other
                // branch spreads 48 items over 24 slots per page and enables them.
                mPageController.ItemsMax = FKEY_NT136_KEYS;
                mPageController.ItemsPerPage = FKEY_DISPLAY_KEYS;
                mPageSwitchButton.Enabled = false;
                mPageIndicator.Enabled = false;
            }
            else
            {
                mItemList = new FKeyDataItem[FKEY_NT366_KEYS];
                mConfigDialog = new IpptCtrl.Forms.FKeyConfigNT366();
                mPageController.ItemsMax = FKEY_NT366_KEYS;
                mPageController.ItemsPerPage = FKEY_DISPLAY_KEYS;
                mPageSwitchButton.Enabled = true;
                mPageIndicator.Enabled = true;
            }

            // Applies the text stored by an earlier SetConfigForm to the new dialog.
            mConfigDialog.FormTitle = mTextConfigTitle;
            mConfigDialog.SetConfigForm(mTextLabelUser, mTextKeyNumber,
                mTextForeColor, mTextBackColor, mTextLabelPbx, mTextOK, mTextCancel);

            KeyIndexMin = mKeyList.GetLowerBound(0);
            KeyIndexMax = mKeyList.GetUpperBound(0);
            ItemIndexMin = mItemList.GetLowerBound(0);
            ItemIndexMax = mItemList.GetUpperBound(0);

            SetupObjects();
        }

        protected void SetupObjects()
        {
            // SetupObjects depends on Initialize having created the controller and both arrays.
            if (mPageController == null || mKeyList == null || mItemList == null)
            {
                throw new Exception("FKeyGroup not initialized. Object setup aborted.");
            }

            // The control's Region is rebuilt from empty as the union of every label and button
            // rectangle, so gaps between the parts stay outside the control's window area.
            if (this.Region == null)
            {
                this.Region = new Region();
            }
            this.Region.MakeEmpty();

            int lListLength = mKeyList.Length;
            // Slots below half the list (0..11 of 24) go in the left column, and the rest (12..23)
            // go in the right column.
            int lListHalf = lListLength >> 1;

            // Key Items
            int left_count = 0;
            int right_count = 0;
            // The loop counts down, so each column's counter starts with its highest slot. Slot 23
            // lands in the top row on the right and slot 12 in the bottom row, while slot 11 is
            // top left and slot 0 bottom left. Key 1 is therefore bottom left.
            for (int i = lListLength - 1; i >= 0; i--)
            {
                //~ Left Column First
                if (i < lListHalf)
                {
                    mKeyList[i] = new FKeyGroupItem(FKeyGroupItem.FKeyGroupAlignment.Left);
                    mKeyList[i].Label = new KeyLabel(KeyLabel.LayoutAlign.Left);
                    mKeyList[i].Button = new MultiStateButton("rect_right_up_inactive.png", null, "rect_right_down_inactive.png", null);
                    mKeyList[i].Button.SetGreenStates("rect_right_up_green.png", null, "rect_right_down_green.png");
                    mKeyList[i].Button.SetRedStates("rect_right_up_red.png", null, "rect_right_down_red.png");
                    // Rows step by Height - 1, so neighbouring items overlap by one pixel and
                    // share a border.
                    mKeyList[i].Location = new Point(0, left_count * (mKeyList[i].Height - 1));
                    left_count++;
                }
                //~ Right Column Next
                else
                {
                    mKeyList[i] = new FKeyGroupItem(FKeyGroupItem.FKeyGroupAlignment.Right);
                    mKeyList[i].Label = new KeyLabel(KeyLabel.LayoutAlign.Right);
                    // The right column uses the mirrored button images, and its x offset of Width
                    // - 1 overlaps the left column by one pixel.
                    mKeyList[i].Button = new MultiStateButton("rect_left_up_inactive.png", null, "rect_left_down_inactive.png", null);
                    mKeyList[i].Button.SetGreenStates("rect_left_up_green.png", null, "rect_left_down_green.png");
                    mKeyList[i].Button.SetRedStates("rect_left_up_red.png", null, "rect_left_down_red.png");
                    mKeyList[i].Location = new Point(mKeyList[i].Width - 1, right_count * (mKeyList[i].Height - 1));
                    right_count++;
                }

                //~ Wire events
                mKeyList[i].Label.Number = i + 1;
                // Each label sends double-click edits to OnEditRequested and shares the one
                // context menu.
                mKeyList[i].Label.EditRequested += new KeyLabel.EditRequestedHandler(OnEditRequested);
                mKeyList[i].Label.SetContextMenu(mContextMenu);
                mKeyList[i].Button.MouseDown += new MouseEventHandler(OnButtonMouseDown);

                //~ Add both button and label
                this.Controls.Add(mKeyList[i]);

                //~ Add key item to region
                GenerateKeyItemRegion(i);
            }

            // Creates one data item per key. Number is one-based, matching the numbers written to
            // the slot labels.
            for (int i = ItemIndexMin; i <= ItemIndexMax; i++)
            {
                mItemList[i] = new FKeyDataItem();
                mItemList[i].DataItemChanged += new FKeyDataItem.DataItemChangedHandler(OnDataItemChanged);
                mItemList[i].Number = i + 1;
            }

            //~ Page Up/Down Button
            mPageSwitchButton.Location = new Point(mKeyList[0].Label.Left + 14, mKeyList[0].Height * FKEY_ROWS - 11 + 5);
            mPageIndicator.Location = new Point(mKeyList[0].Label.Left - 1, mKeyList[0].Height * FKEY_ROWS - 11 + 8);
            // The indicator starts in state 1, and OnPageSwitchButtonClick later sets it to the
            // page number plus one.
            mPageIndicator.State = 1;

            this.Controls.Add(mPageSwitchButton);
            this.Controls.Add(mPageIndicator);
            // Called after the page controls are positioned and added, because it reads their
            // bounds and visibility.
            GeneratePageSwitchRegion();

            //~ Resize so all are shown
            this.Size = new Size(mKeyList[0].Width * FKEY_COLUMNS - 1,
                                 mKeyList[0].Height * FKEY_ROWS - 11 + mPageSwitchButton.Height + 5);
        }

        /// <summary>
        /// inNumber is a zero-based item index, and values outside the item range are ignored. The
        /// property writes sit inside IsBatchedUpdated, and one explicit OnDataItemChanged
        /// refreshes the slot and raises DataUpdated. For example, inNumber 5 sets Number 6,
        /// updates the slot labelled 6 and raises DataUpdated(5, item).
        /// </summary>
        public void SetData(int inNumber, string inLabel, bool inFromPbx, bool inNumbered, Color inFore, Color inBack)
        {
            if (inNumber < ItemIndexMin || inNumber > ItemIndexMax)
            {
                return;
            }

            mItemList[inNumber].IsBatchedUpdated = true;
            mItemList[inNumber].Number = inNumber + 1;
            mItemList[inNumber].Label = inLabel;
            mItemList[inNumber].IsNumbered = inNumbered;
            mItemList[inNumber].ForeColor = inFore;
            mItemList[inNumber].BackColor = inBack;
            mItemList[inNumber].IsBatchedUpdated = false;

            // NT136 never shows PBX labels, so the flag is forced off whatever the caller passes.
            if (mProductType == FKeyProductType.NT136)
            {
                mItemList[inNumber].IsDataFromPbx = false;
            }
            else
            {
                mItemList[inNumber].IsDataFromPbx = inFromPbx;
            }

            OnDataItemChanged(mItemList[inNumber].Number);
        }

        public void SetData(FKeyDataItem inDataItem)
        {
            if (inDataItem == null)
            {
                return;
            }
            // Converts the item's one-based Number back to an index. A null item is ignored, and
            // an out-of-range Number is dropped by the index overload.
            SetData(inDataItem.Number - 1, inDataItem.Label, inDataItem.IsDataFromPbx, inDataItem.IsNumbered, inDataItem.ForeColor, inDataItem.BackColor);
        }

        public void SetData(FKeyDataItem[] inDataSet)
        {
            if (inDataSet == null)
            {
                return;
            }
            // Each element goes through the single-item overload, which skips null elements.
            for (int i = inDataSet.GetLowerBound(0); i <= inDataSet.GetUpperBound(0); i++)
            {
                SetData(inDataSet[i]);
            }
        }

        /// <summary>
        /// Stores only the PBX label. A slot shows it only while the item's IsDataFromPbx is set.
        /// </summary>
        public void SetDataPbx(int inNumber, string inLabelPbx)
        {
            if (inNumber < ItemIndexMin || inNumber > ItemIndexMax)
            {
                return;
            }

            mItemList[inNumber].IsBatchedUpdated = true;
            mItemList[inNumber].Number = inNumber + 1;
            mItemList[inNumber].LabelPbx = inLabelPbx;
            mItemList[inNumber].IsBatchedUpdated = false;

            OnDataItemChanged(mItemList[inNumber].Number);
        }

        /// <summary>
        /// The text is stored for later Initialize calls and applied now if a dialog already
        /// exists.
        /// </summary>
        public void SetConfigForm(string inTitle, string inLabelUser, string inKeyNumber,
            string inForeColor, string inBackColor, string inLabelPbx, string inOK, string inCancel)
        {
            mTextConfigTitle = inTitle;
            mTextLabelUser = inLabelUser;
            mTextKeyNumber = inKeyNumber;
            mTextForeColor = inForeColor;
            mTextBackColor = inBackColor;
            mTextLabelPbx = inLabelPbx;
            mTextOK = inOK;
            mTextCancel = inCancel;

            if (mConfigDialog != null)
            {
                mConfigDialog.FormTitle = mTextConfigTitle;
                mConfigDialog.SetConfigForm(mTextLabelUser, mTextKeyNumber,
                mTextForeColor, mTextBackColor, mTextLabelPbx, mTextOK, mTextCancel);
            }
        }

        public void SetToolTipPage(string inToolTip)
        {
            mToolTip.SetToolTip(mPageSwitchButton, inToolTip);
        }

        /// <summary>
        /// Caption and message for the delete confirmation used by the context menu and by
        /// ViewEditWind state 2.
        /// </summary>
        public void SetMessageText(string inCaption, string inMessage)
        {
            mTextDeleteCaption = inCaption;
            mTextDeleteMessage = inMessage;
        }

        public void SetContextText(string inEdit, string inDelete)
        {
            mContextMenu_Edit.Text = inEdit;
            mContextMenu_Delete.Text = inDelete;
        }

        /// <summary>
        /// inNumber is a slot index. Label and button positions are relative to their
        /// FKeyGroupItem, so the item's offset is added to put the rectangles in this control's
        /// coordinates. The Region must already exist, as SetupObjects makes sure.
        /// </summary>
        public void GenerateKeyItemRegion(int inNumber)
        {
            int lLeft = mKeyList[inNumber].Left;
            int lTop = mKeyList[inNumber].Top;

            //~ Add label to region
            KeyLabel lLabel = mKeyList[inNumber].Label;
            Rectangle lLabelRect = new Rectangle(lLabel.Left + lLeft, lLabel.Top + lTop, lLabel.Width, lLabel.Height);
            this.Region.Union(lLabelRect);

            //~ Add button to region
            MultiStateButton lButton = mKeyList[inNumber].Button;
            Rectangle lButtonRect = new Rectangle(lButton.Left + lLeft, lButton.Top + lTop, lButton.Width, lButton.Height);
            this.Region.Union(lButtonRect);
        }

        public void GeneratePageSwitchRegion()
        {
            // Works on a copy and assigns it back, so the control takes the new region. Visible
            // page controls are added and hidden ones are cut out, while Enabled has no effect
            // here.
            Region lRegion = this.Region.Clone();

            Rectangle lSwitchRect = new Rectangle(mPageSwitchButton.Left, mPageSwitchButton.Top, mPageSwitchButton.Width, mPageSwitchButton.Height);
            if (mPageSwitchButton.Visible)
            {
                lRegion.Union(lSwitchRect);
            }
            else
            {
                lRegion.Exclude(lSwitchRect);
            }

            Rectangle lPageRect = new Rectangle(mPageIndicator.Left, mPageIndicator.Top, mPageIndicator.Width, mPageIndicator.Height);
            if (mPageIndicator.Visible)
            {
                lRegion.Union(lPageRect);
            }
            else
            {
                lRegion.Exclude(lPageRect);
            }

            this.Region = lRegion;
        }

        /// <summary>
        /// The blink request is stored on the data item. The slot's button follows it when
        /// UpdateKeyLabel copies that item.
        /// </summary>
        public void SetButtonStartBlink(int inNumber, MultiStateButton.ELedColors inColor, MultiStateButton.EBlinkModes inMode)
        {
            if (inNumber < ItemIndexMin || inNumber > ItemIndexMax)
            {
                return;
            }
            mItemList[inNumber].SetLEDBlinkStart(inColor, inMode);
        }

        public void SetButtonStopBlink(int inNumber, MultiStateButton.ELedColors inColor)
        {
            if (inNumber < ItemIndexMin || inNumber > ItemIndexMax)
            {
                return;
            }
            mItemList[inNumber].SetLEDBlinkStop(inColor);
        }

        /// <summary>
        /// Copies one item's display state to one slot. Out-of-range indexes on either side are
        /// ignored. Copying Number is what links the slot to the item for the later lookups.
        /// </summary>
        private void UpdateKeyLabel(int inKeyListIndex, int inItemListIndex)
        {
            if (inKeyListIndex < KeyIndexMin || inKeyListIndex > KeyIndexMax)
            {
                return;
            }
            if (inItemListIndex < ItemIndexMin || inItemListIndex > ItemIndexMax)
            {
                return;
            }

            mKeyList[inKeyListIndex].Label.Number = mItemList[inItemListIndex].Number;
            mKeyList[inKeyListIndex].Label.Numbered = mItemList[inItemListIndex].IsNumbered;
            mKeyList[inKeyListIndex].Label.ForeColor = mItemList[inItemListIndex].ForeColor;
            mKeyList[inKeyListIndex].Label.BackColor = mItemList[inItemListIndex].BackColor;

            // A PBX-sourced item shows LabelPbx, and otherwise it shows the user Label.
            if (mItemList[inItemListIndex].IsDataFromPbx)
            {
                mKeyList[inKeyListIndex].Label.Text = mItemList[inItemListIndex].LabelPbx;
            }
            else
            {
                mKeyList[inKeyListIndex].Label.Text = mItemList[inItemListIndex].Label;
            }

            if (mItemList[inItemListIndex].IsLEDBlink)
            {
                mKeyList[inKeyListIndex].Button.StartBlink(mItemList[inItemListIndex].LEDColor, mItemList[inItemListIndex].LEDMode);
            }
            else
            {
                mKeyList[inKeyListIndex].Button.StopBlink(mItemList[inItemListIndex].LEDColor);
            }

            // The tool tip repeats the text just placed on the label.
            mKeyList[inKeyListIndex].Label.SetToolTip(mToolTip, mKeyList[inKeyListIndex].Label.Text);
        }

        private void OnDataItemChanged(int inKeyNumber)
        {
            // inKeyNumber is one-based. Displayed slots hold ascending numbers from the first slot
            // to the last, so this range test skips the search for items on the other page. Slots
            // blanked by a page switch hold 0.
            if (inKeyNumber >= mKeyList[KeyIndexMin].Label.Number && inKeyNumber <= mKeyList[KeyIndexMax].Label.Number)
            {
                for (int i = KeyIndexMin; i <= KeyIndexMax; i++)
                {
                    if (mKeyList[i].Label.Number == inKeyNumber)
                    {
                        UpdateKeyLabel(i, inKeyNumber - 1);
                        break;
                    }
                }
            }

            // Subscribers always get the zero-based item index, whether or not the item is on the
            // current page. inKeyNumber must lie between 1 and the item count.
            if (DataUpdated != null)
            {
                DataUpdated(inKeyNumber - 1, mItemList[inKeyNumber - 1]);
            }
        }

        /// <summary>
        /// inKeyNumber is one-based. The dialog is filled from the item, shown modally, and written
        /// back only on OK. Any other result leaves the item untouched.
        /// </summary>
        private void OnEditRequested(int inKeyNumber, string inKeyLabel)
        {
            int lItemIndex = inKeyNumber - 1;
            if (lItemIndex < ItemIndexMin || lItemIndex > ItemIndexMax)
            {
                return;
            }

            mConfigDialog.UserBackColor = mItemList[lItemIndex].BackColor;
            mConfigDialog.UserForeColor = mItemList[lItemIndex].ForeColor;
            mConfigDialog.UserLabelFromPbx = mItemList[lItemIndex].IsDataFromPbx;
            mConfigDialog.UserNumber = mItemList[lItemIndex].Number;
            mConfigDialog.UserNumbered = mItemList[lItemIndex].IsNumbered;
            mConfigDialog.UserLabel = mItemList[lItemIndex].Label;

            // Owning the dialog lets CenterParent center it on the parent form. The ownership is
            // removed after the dialog closes.
            Form ownerForm = this.ParentForm;
            if (ownerForm != null)
            {
                ownerForm.AddOwnedForm(mConfigDialog);
                mConfigDialog.StartPosition = FormStartPosition.CenterParent;
            }

            // ShowDialog blocks until the dialog closes, so IsConfigShow is true only for that
            // span.
            mIsConfigShow = true;
            DialogResult lResult = mConfigDialog.ShowDialog();
            mIsConfigShow = false;

            if (lResult == DialogResult.OK)
            {
                // All edited fields are written inside one batch, followed by one refresh and one
                // DataUpdated. Number is not taken from the dialog.
                mItemList[lItemIndex].IsBatchedUpdated = true;
                mItemList[lItemIndex].BackColor = mConfigDialog.UserBackColor;
                mItemList[lItemIndex].ForeColor = mConfigDialog.UserForeColor;
                mItemList[lItemIndex].IsNumbered = mConfigDialog.UserNumbered;
                mItemList[lItemIndex].IsDataFromPbx = mConfigDialog.UserLabelFromPbx;
                mItemList[lItemIndex].Label = mConfigDialog.UserLabel;
                mItemList[lItemIndex].IsBatchedUpdated = false;
                OnDataItemChanged(mItemList[lItemIndex].Number);
            }

            if (ownerForm != null)
            {
                ownerForm.RemoveOwnedForm(mConfigDialog);
            }
        }

        /// <summary>
        /// Only the left button counts. The sender is matched to its slot, and the slot's item
        /// index is reported, so a blanked slot (Number 0) reports -1.
        /// </summary>
        private void OnButtonMouseDown(object sender, MouseEventArgs e)
        {
            if (!e.Button.Equals(MouseButtons.Left))
            {
                return;
            }

            for (int i = KeyIndexMin; i <= KeyIndexMax; i++)
            {
                if (sender.Equals(mKeyList[i].Button))
                {
                    if (FKeyClicked != null)
                    {
                        FKeyClicked(mKeyList[i].Label.Number - 1);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Resets the selection, then walks from the menu's source control up two parents and
        /// compares the result with each slot's label. If the walk throws, the selection stays -1,
        /// and Edit and Delete do nothing.
        /// </summary>
        private void OnContextMenuPopup(object sender, EventArgs e)
        {
            mSelectedLabel = -1;
            Control lParent;
            try
            {
                lParent = mContextMenu.SourceControl.Parent.Parent;
            }
            catch (Exception)
            {
                return;
            }

            for (int i = KeyIndexMin; i <= KeyIndexMax; i++)
            {
                if (lParent.Equals(mKeyList[i].Label))
                {
                    int lKeyIndex = mKeyList[i].Label.Number - 1;
                    // Delete is enabled only for a slot that shows a user label which is not empty
                    // and not from the PBX.
                    if (mItemList[lKeyIndex].IsDataFromPbx)
                    {
                        mContextMenu_Delete.Enabled = false;
                    }
                    else if (mKeyList[i].Label.Text.Equals(string.Empty))
                    {
                        mContextMenu_Delete.Enabled = false;
                    }
                    else
                    {
                        mContextMenu_Delete.Enabled = true;
                    }
                    mSelectedLabel = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the same edit path as a label's own edit request, for the slot chosen at popup.
        /// </summary>
        private void OnContextMenuEditClick(object sender, EventArgs e)
        {
            if (mSelectedLabel >= KeyIndexMin && mSelectedLabel <= KeyIndexMax)
            {
                OnEditRequested(mKeyList[mSelectedLabel].Label.Number, mKeyList[mSelectedLabel].Label.Text);
            }
        }

        /// <summary>
        /// After confirmation, only the item's user Label is cleared here. Unlike the setters, no
        /// explicit OnDataItemChanged call follows.
        /// </summary>
        private void OnContextMenuDeleteClick(object sender, EventArgs e)
        {
            if (mSelectedLabel >= KeyIndexMin && mSelectedLabel <= KeyIndexMax)
            {
                if (MessageBox.Show(mTextDeleteMessage, mTextDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    int lKeyIndex = mKeyList[mSelectedLabel].Label.Number - 1;
                    mItemList[lKeyIndex].Label = string.Empty;
                }
            }
        }

        /// <summary>
        /// NextPage fills the new page number and that page's first item index and item count.
        /// Every slot is blanked (Number 0, empty text), then slots are filled in order from that
        /// first item. For example, a start of 24 and a count of 24 puts item 24 (key 25) in slot 0
        /// and item 47 in slot 23. Slots past the count stay blank.
        /// </summary>
        private void OnPageSwitchButtonClick(object sender, EventArgs e)
        {
            UInt32 lPageNumber = 0;
            UInt32 lPageRemainderStart = 0;
            UInt32 lPageRemainderCount = 0;

            mPageController.NextPage(ref lPageNumber, ref lPageRemainderStart, ref lPageRemainderCount);

            int lCountMax = (int)(lPageRemainderStart + lPageRemainderCount);
            int j = (int)lPageRemainderStart;
            for (int i = KeyIndexMin; i <= KeyIndexMax; i++)
            {
                mKeyList[i].Label.Number = 0;
                mKeyList[i].Label.Text = string.Empty;

                if (j < lCountMax)
                {
                    UpdateKeyLabel(i, j);
                    j++;
                }
            }

            // The indicator state is the page number plus one.
            mPageIndicator.State = (int)lPageNumber + 1;

            if (PageClicked != null)
            {
                PageClicked();
            }
        }

#region Mini MMC F-KEY
    /// <summary>
    /// state 1 edits the key's label and state 2 confirms and deletes it. Any other state only
    /// performs the page handling. fkey is a zero-based item index.
    /// </summary>
    public void ViewEditWind(int state, int fkey){
		UInt32 page = 0, first = 0, items = 0;
		mSelectedLabel = fkey;
		mPageController.CurrentPage(ref page, ref first, ref items);
		// fkey is a zero-based index over all items. Past the displayed slots it is reduced to a
		// slot index, for example 30 becomes 6. The page switches when the current page starts at
		// item 0. A first-page key while a later page is shown switches back.
		if(mSelectedLabel > mKeyIndexMax)
		{
			mSelectedLabel -= (mKeyIndexMax + 1);
			if(first == 0)
				OnPageSwitchButtonClick(null,null);
		}
		else if( first >= mKeyIndexMax && mSelectedLabel <= mKeyIndexMax)
			OnPageSwitchButtonClick(null, null);
		switch(state)
		{

		case 1://Edit Labe btn
			// For this one edit the dialog receives null key-number and color texts. The full
			// stored texts are restored once OnEditRequested returns.
			mConfigDialog.SetConfigForm(mTextLabelUser, null, null, null, mTextLabelPbx, mTextOK, mTextCancel);
			OnEditRequested(mKeyList[mSelectedLabel].Label.Number, mKeyList[mSelectedLabel].Label.Text);
			mConfigDialog.SetConfigForm(mTextLabelUser, mTextKeyNumber, mTextForeColor, mTextBackColor, mTextLabelPbx, mTextOK, mTextCancel);
			break;
		case 2://Delete Label btn
			// if delete label, confirmation dialog appear
			if(MessageBox.Show(mTextDeleteMessage, mTextDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Reads the slot's number after any page switch above, so it clears the item now
				// shown in that slot.
				int lKeyIndex = mKeyList[mSelectedLabel].Label.Number - 1;
				mItemList[lKeyIndex].Label = string.Empty;
			}
			break;
		}
	}
#endregion

    }
}
