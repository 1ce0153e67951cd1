/*
 * Checks the key panel through its child controls on a shown host form. Each test sets the product
 * type, sizes the host to the group and shows it. It then finds the visible keys as FKeyGroupItem
 * children by displayed one-based number, and the single page button and page indicator by type.
 * API indices are zero-based, so SetData(0, …) shows on key 1. Dialogs and message boxes are
 * answered through Ui.WhenModal or Ui.Answer, which are set up before the action that opens them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IpptCtrl.Buttons;
using IpptCtrl.Display;
using IpptCtrl.FlexibleKey;
using IpptCtrl.Forms;
using IpptCtrl.Text;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The key panel as the example joins it: an FKeyGroup on a shown form.
    /// </summary>
    public class FKeyGroupTests : UiTest
    {
        /// <summary>
        /// xUnit makes a new test-class instance for each test, so every test gets a fresh group.
        /// </summary>
        private readonly FKeyGroup mGroup = new FKeyGroup();

        private void Show(FKeyProductType inType)
        {
            // The product type is set first, because the host's client size is copied from the
            // group's size.
            mGroup.ProductType = inType;
            mHost.ClientSize = mGroup.Size;
            mHost.Controls.Add(mGroup);
            mHost.Show();
        }

        /// <summary>
        /// This is re-read on each access, so after a page change it lists the keys now shown.
        /// </summary>
        private FKeyGroupItem[] Items
        {
            get { return mGroup.Controls.OfType<FKeyGroupItem>().ToArray(); }
        }

        /// <summary>The displayed label showing key inNumber.</summary>
        private KeyLabel Key(int inNumber)
        {
            // Single throws when the number is not on the current page.
            return Items.Single(i => i.Label.Number == inNumber).Label;
        }

        private StandardButton PageButton
        {
            get { return mGroup.Controls.OfType<StandardButton>().Single(); }
        }

        private MultiStateControl PageIndicator
        {
            get { return mGroup.Controls.OfType<MultiStateControl>().Single(); }
        }

        /// <summary>
        /// The private label inside KeyLabel carries the double-click and the context menu that the
        /// tests drive.
        /// </summary>
        private static Control LabelText(KeyLabel inLabel)
        {
            return Ui.Field<Label>(inLabel, "mLabelText");
        }

        private void EditByDoubleClick(int inNumber)
        {
            Ui.Call(LabelText(Key(inNumber)), "OnDoubleClick", EventArgs.Empty);
        }

        private MenuItem[] OpenContextMenu(int inNumber)
        {
            // What ContextMenu.Show does before it tracks the mouse (src_control is the field of
            // Mono's ContextMenu): note the source and pop up.
            ContextMenu lMenu = LabelText(Key(inNumber)).ContextMenu;
            // With the source set, the menu can tell which key's label opened it.
            typeof(ContextMenu).GetField("src_control", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(lMenu, LabelText(Key(inNumber)));
            // Popup is where the menu items get enabled or disabled, so the tests read Enabled
            // after this call.
            Ui.Call(lMenu, "OnPopup", EventArgs.Empty);
            // Item 0 is Edit and item 1 is Delete, in the order SetContextText takes them.
            return lMenu.MenuItems.Cast<MenuItem>().ToArray();
        }

        [Fact]
        public void Nt136ShowsTwentyFourKeysOnOnePageWithKeyOneBottomLeft()
        {
            Show(FKeyProductType.NT136);

            Assert.Equal(24, Items.Length);
            Assert.Equal(24u, mGroup.MaxKeyCount);
            // With a single page, both the page button and the indicator stay disabled.
            Assert.False(PageButton.Enabled);
            Assert.False(PageIndicator.Enabled);
            FKeyGroupItem lKeyOne = Items.Single(i => i.Label.Number == 1);
            Assert.Equal(0, lKeyOne.Left);
            // Key 1 is on the bottom row of the first column, and key 13 is in a column further
            // right.
            Assert.Equal(Items.Max(i => i.Top), lKeyOne.Top);
            Assert.True(Items.Single(i => i.Label.Number == 13).Left > 0);

            // NT136 never shows a PBX label, whatever SetData is told.
            mGroup.SetDataPbx(0, "PBX Line");
            // Even with the PBX label set beforehand and the third argument true, NT136 shows the
            // user label.
            mGroup.SetData(0, "Line 1", true, true, Color.White, Color.Navy);
            Assert.Equal("Line 1", Key(1).Text);
            Assert.Equal(Color.Navy, Key(1).BackColor);
        }

        [Fact]
        public void Nt366ShowsFortyEightKeysAndThePbxLabelOfAnItemFromPbx()
        {
            Show(FKeyProductType.NT366);

            // Only 24 of the 48 keys are visible at once.
            Assert.Equal(24, Items.Length);
            Assert.Equal(48u, mGroup.MaxKeyCount);
            Assert.True(PageButton.Enabled);

            mGroup.SetDataPbx(3, "PBX Hold");
            mGroup.SetData(3, "Hold", true, true, Color.Black, Color.Gainsboro);
            Assert.Equal("PBX Hold", Key(4).Text);
            mGroup.SetData(3, "Hold", false, true, Color.Black, Color.Gainsboro);
            Assert.Equal("Hold", Key(4).Text);

            // Data items carry their one-based key number.
            List<int> lUpdated = new List<int>();
            mGroup.DataUpdated += delegate(int inIndex, FKeyDataItem inItem) { lUpdated.Add(inIndex); };
            FKeyDataItem lFirst = new FKeyDataItem();
            lFirst.Number = 1;
            lFirst.Label = "First";
            FKeyDataItem lLast = new FKeyDataItem();
            lLast.Number = 48;
            lLast.Label = "Last";
            mGroup.SetData(new[] { lFirst, lLast });
            Assert.Equal("First", Key(1).Text);
            // The items carry numbers 1 and 48, DataUpdated reports indices 0 and 47, and key 48
            // is on the hidden page.
            Assert.Equal(new[] { 0, 47 }, lUpdated);
        }

        [Fact]
        public void PageButtonShowsKeys25To48AndThenTheFirstPageAgain()
        {
            Show(FKeyProductType.NT366);
            // Index 25 is key 26 on the second page.
            mGroup.SetData(25, "Page two", false, true, Color.Black, Color.Gainsboro);
            int lPageClicks = 0;
            mGroup.PageClicked += delegate { lPageClicks++; };

            Ui.Call(PageButton, "OnClick", EventArgs.Empty);
            Assert.Equal(Enumerable.Range(25, 24), Items.Select(i => i.Label.Number).OrderBy(n => n));
            Assert.Equal("Page two", Key(26).Text);
            // The indicator state is the page number: 2 here, then 1 after the wrap.
            Assert.Equal(2, PageIndicator.State);
            Assert.Equal(1, lPageClicks);

            Ui.Call(PageButton, "OnClick", EventArgs.Empty);
            Assert.Equal(Enumerable.Range(1, 24), Items.Select(i => i.Label.Number).OrderBy(n => n));
            Assert.Equal(1, PageIndicator.State);
            Assert.Equal(2, lPageClicks);
        }

        [Fact]
        public void LeftMouseDownOnAKeyButtonRaisesItsItemIndex()
        {
            Show(FKeyProductType.NT366);
            List<int> lClicked = new List<int>();
            mGroup.FKeyClicked += delegate(int inIndex) { lClicked.Add(inIndex); };
            MultiStateButton lButton = Items.Single(i => i.Label.Number == 5).Button;

            // A right-button press raises nothing.
            Ui.Call(lButton, "OnMouseDown", Ui.Mouse(MouseButtons.Right));
            Ui.Call(lButton, "OnMouseDown", Ui.Mouse(MouseButtons.Left));
            Ui.Call(PageButton, "OnClick", EventArgs.Empty);
            // The same button object now shows key 29, so the second event carries index 28.
            Ui.Call(lButton, "OnMouseDown", Ui.Mouse(MouseButtons.Left));

            Assert.Equal(new[] { 4, 28 }, lClicked);
        }

        [Fact]
        public void StartBlinkAlternatesTheLampAndStopBlinkLeavesTheGivenColour()
        {
            Show(FKeyProductType.NT366);
            MultiStateButton lButton = Items.Single(i => i.Label.Number == 1).Button;
            HashSet<MultiStateButton.ELedColors> lSeen = new HashSet<MultiStateButton.ELedColors>();

            mGroup.SetButtonStartBlink(0, MultiStateButton.ELedColors.LED_GREEN, MultiStateButton.EBlinkModes.MODE_240INT);
            // The loop pumps until both lamp states, off and green, have been seen, or until 2 s
            // have passed.
            Ui.Pump(2000, () => { lSeen.Add(lButton.LedColor); return lSeen.Count == 2; });
            Assert.Equal(new[] { MultiStateButton.ELedColors.LED_NONE, MultiStateButton.ELedColors.LED_GREEN }, lSeen.OrderBy(c => c).ToArray());

            mGroup.SetButtonStopBlink(0, MultiStateButton.ELedColors.LED_RED);
            // 300 ms spans at least two 125 ms pulses, so a running blink would have changed the
            // colour.
            Ui.Pump(300);
            Assert.Equal(MultiStateButton.ELedColors.LED_RED, lButton.LedColor);
        }

        [Fact]
        public void EditDialogOkStoresTheKeyAndCancelChangesNothing()
        {
            Show(FKeyProductType.NT366);
            mGroup.SetConfigForm("Key {0}", "Label:", "Number", "Fore", "Back", "Use PBX label", "OK", "Cancel");
            mGroup.SetData(1, "Line 2", false, true, Color.Black, Color.Gainsboro);
            mGroup.SetDataPbx(1, "PBX Line 2");
            List<string> lUpdated = new List<string>();
            mGroup.DataUpdated += delegate(int inIndex, FKeyDataItem inItem) { lUpdated.Add(inIndex + ":" + inItem.Label); };

            // The handler is registered before the double-click that opens the modal dialog.
            Ui.WhenModal<FKeyConfigNT366>(d =>
            {
                // Index 1 fills "Key {0}" as key 2.
                Assert.Equal("Key 2", d.Text);
                Assert.Equal("Line 2", d.Controls["mtxtKeyLabel"].Text);
                d.Controls["mtxtKeyLabel"].Text = "Intercom";
                d.AcceptButton.PerformClick();
            });
            EditByDoubleClick(2);
            Assert.Equal("Intercom", Key(2).Text);
            // DataUpdated reports the zero-based index with the new label.
            Assert.Equal(new[] { "1:Intercom" }, lUpdated);

            Ui.WhenModal<FKeyConfigNT366>(d =>
            {
                Assert.Equal("Use PBX label", d.Controls["mchkLabelPbx"].Text);
                ((CheckBox)d.Controls["mchkLabelPbx"]).Checked = true;
                d.AcceptButton.PerformClick();
            });
            EditByDoubleClick(2);
            // With the check box set, the key shows the PBX label given earlier.
            Assert.Equal("PBX Line 2", Key(2).Text);

            Ui.WhenModal<FKeyConfigNT366>(d =>
            {
                ((CheckBox)d.Controls["mchkLabelPbx"]).Checked = false;
                d.Controls["mtxtKeyLabel"].Text = "Changed";
                d.CancelButton.PerformClick();
            });
            EditByDoubleClick(2);
            // Cancel keeps the label, and the count stays at the two updates from the OK clicks.
            Assert.Equal("PBX Line 2", Key(2).Text);
            Assert.Equal(2, lUpdated.Count);
            Assert.False(mGroup.IsConfigShow);
        }

        [Fact]
        public void ContextMenuDeleteIsOfferedOnlyForAUserLabelAndClearsItOnYes()
        {
            Show(FKeyProductType.NT366);
            mGroup.SetData(0, "Line 1", false, true, Color.Black, Color.Gainsboro);
            mGroup.SetDataPbx(1, "PBX");
            mGroup.SetData(1, "User", true, true, Color.Black, Color.Gainsboro);

            // Key 2 shows a PBX label and key 3 has none, so Delete is disabled for both.
            Assert.False(OpenContextMenu(2)[1].Enabled);
            Assert.False(OpenContextMenu(3)[1].Enabled);
            MenuItem lDelete = OpenContextMenu(1)[1];
            Assert.True(lDelete.Enabled);

            Ui.Answer(DialogResult.No);
            lDelete.PerformClick();
            // Answering No keeps the label.
            Assert.Equal("Line 1", Key(1).Text);

            Ui.Answer(DialogResult.Yes);
            lDelete.PerformClick();
            Assert.Equal(string.Empty, Key(1).Text);
        }

        [Fact]
        public void ContextMenuEditOpensTheDialogOfTheKey()
        {
            Show(FKeyProductType.NT136);
            mGroup.SetData(6, "Seven", false, true, Color.Black, Color.Gainsboro);

            Ui.WhenModal<FKeyConfigNT136>(d =>
            {
                // WhenModal<FKeyConfigNT136> would also catch the NT366 subclass, so the exact
                // type is checked.
                Assert.IsNotType<FKeyConfigNT366>(d);
                Assert.Equal("Seven", d.Controls["mtxtKeyLabel"].Text);
                d.Controls["mtxtKeyLabel"].Text = "Eight";
                d.AcceptButton.PerformClick();
            });
            // Item 0 is Edit.
            OpenContextMenu(7)[0].PerformClick();
            Assert.Equal("Eight", Key(7).Text);
        }

        [Fact]
        public void ViewEditWindBringsTheKeyPageIntoViewAndEditsOrDeletes()
        {
            Show(FKeyProductType.NT366);
            mGroup.SetConfigForm("Key {0}", "Label:", "Number", "Fore", "Back", "PBX", "OK", "Cancel");
            mGroup.SetData(0, "Line 1", false, true, Color.Black, Color.Gainsboro);
            // Index 30 is key 31 on the second page.
            mGroup.SetData(30, "Thirty-one", false, true, Color.Black, Color.Gainsboro);

            Ui.WhenModal<FKeyConfigNT366>(d =>
            {
                Assert.Equal("Key 31", d.Text);
                Assert.False(d.Controls["mchkKeyNumber"].Visible);
                d.Controls["mtxtKeyLabel"].Text = "Edited";
                d.AcceptButton.PerformClick();
            });
            // Mode 1 edits: the group turns to page 2 before it opens the dialog for index 30.
            mGroup.ViewEditWind(1, 30);
            Assert.Equal(2, PageIndicator.State);
            Assert.Equal("Edited", Key(31).Text);

            Ui.Answer(DialogResult.Yes);
            // Mode 2 deletes after a Yes, and the group turns back to page 1 to show key 1.
            mGroup.ViewEditWind(2, 0);
            Assert.Equal(1, PageIndicator.State);
            Assert.Equal(string.Empty, Key(1).Text);
        }

        [Fact]
        public void CaptionsReachTheDialogTheMenuTheMessageAndThePageToolTip()
        {
            Show(FKeyProductType.NT136);
            mGroup.SetConfigForm("Taste {0}", "Beschriftung:", "Nummer", "Schrift", "Hintergrund", "PBX", "Ja", "Abbrechen");
            mGroup.SetContextText("Bearbeiten", "Entfernen");
            mGroup.SetMessageText("Entfernen", "Wirklich?");
            mGroup.SetToolTipPage("Seite");
            mGroup.SetData(0, "Line 1", false, true, Color.Black, Color.Gainsboro);

            Ui.WhenModal<FKeyConfigNT136>(d =>
            {
                Assert.Equal("Taste 1", d.Text);
                Assert.Equal("Ja", ((Button)d.AcceptButton).Text);
                Assert.Equal("Abbrechen", ((Button)d.CancelButton).Text);
                Assert.Equal("Nummer", d.Controls["mchkKeyNumber"].Text);
                d.CancelButton.PerformClick();
            });
            EditByDoubleClick(1);

            MenuItem[] lMenu = OpenContextMenu(1);
            Assert.Equal(new[] { "Bearbeiten", "Entfernen" }, lMenu.Select(m => m.Text));
            string lMessage = null;
            // The message box is caught as a plain Form, and its title is the first SetMessageText
            // argument.
            Ui.WhenModal<Form>(f =>
            {
                lMessage = f.Text;
                f.DialogResult = DialogResult.No;
            });
            lMenu[1].PerformClick();
            Assert.Equal("Entfernen", lMessage);
            // The page tooltip is read through the group's private ToolTip.
            Assert.Equal("Seite", Ui.Field<ToolTip>(mGroup, "mToolTip").GetToolTip(PageButton));
        }
    }
}
