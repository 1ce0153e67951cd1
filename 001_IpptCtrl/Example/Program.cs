/*
 * Builds a form that holds an FKeyGroup key panel and a HandleButton handset, fills a few keys,
 * and runs the message loop. The product type comes from the first argument. The dialog, menu,
 * message and tooltip captions are set before any key gets data. The three group events only print
 * to the console. The handset's place and the form's client size are worked out from the panel's
 * bounds once its product type is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IpptCtrl.Buttons;
using IpptCtrl.FlexibleKey;

namespace IpptCtrl.Example
{
    /// <summary>
    /// Example of the key panel and the handset: NT366, or NT136 when that is the first argument.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Form lForm = new Form();
            lForm.Text = "IpptCtrl example";

            FKeyGroup lKeys = new FKeyGroup();
            // This is an exact, case-sensitive match, so "nt136", any other argument or no
            // argument gives NT366.
            lKeys.ProductType = (args.Length > 0 && args[0] == "NT136") ? FKeyProductType.NT136 : FKeyProductType.NT366;
            lKeys.Location = new Point(8, 8);
            // The first caption is the title format, and {0} becomes the one-based key number, so
            // index 0 gives "Key 1".
            lKeys.SetConfigForm("Key {0}", "Key label programmed on this PC: (Max. 20 characters)",
                "Display key number with key label", "Color - Character:", "Color - Background:",
                "Display key label programmed on PBX", "&OK", "&Cancel");
            lKeys.SetMessageText("Delete", "Delete this key label?");
            lKeys.SetContextText("&Edit", "&Delete");
            lKeys.SetToolTipPage("Next page");

            // Indices are zero-based: index 0 fills key 1 and index 25 fills key 26, which is on
            // the second NT366 page.
            lKeys.SetData(0, "Line 1", false, true, Color.Black, Color.Gainsboro);
            lKeys.SetData(1, "Line 2", false, true, Color.Black, Color.Gainsboro);
            lKeys.SetData(2, "A rather long key label", false, true, Color.White, Color.Navy);
            lKeys.SetData(12, "Park", false, false, Color.Black, Color.LightYellow);
            lKeys.SetData(25, "Page two", false, true, Color.Black, Color.Gainsboro);
            // The PBX label is given first; with the third argument true, an NT366 key 4 then
            // shows "PBX Hold", while NT136 keeps "Hold".
            lKeys.SetDataPbx(3, "PBX Hold");
            lKeys.SetData(3, "Hold", true, true, Color.Black, Color.Gainsboro);
            lKeys.SetButtonStartBlink(0, MultiStateButton.ELedColors.LED_GREEN, MultiStateButton.EBlinkModes.MODE_60INT);

            lKeys.FKeyClicked += delegate(int inIndex) { Console.WriteLine("FKeyClicked " + inIndex); };
            lKeys.DataUpdated += delegate(int inIndex, FKeyDataItem inItem) { Console.WriteLine("DataUpdated " + inIndex + " " + inItem.Label); };
            lKeys.PageClicked += delegate() { Console.WriteLine("PageClicked"); };

            // The focused and disabled images are null, so those states draw the normal image.
            HandleButton lHandset = new HandleButton("rect_left_up_inactive.png", null, "rect_left_down_inactive.png", null);
            lHandset.SetActiveStates("rect_left_up_green.png", null, "rect_left_down_green.png");
            // This reads lKeys.Right after ProductType is set, so the handset sits 16 pixels right
            // of the panel at the size that product gives it.
            lHandset.Location = new Point(lKeys.Right + 16, 8);

            lForm.Controls.Add(lKeys);
            lForm.Controls.Add(lHandset);
            // The width reaches 16 past the handset, but the height is taken from the key panel
            // alone, plus 8.
            lForm.ClientSize = new Size(lHandset.Right + 16, lKeys.Bottom + 8);
            Application.Run(lForm);
        }
    }
}
