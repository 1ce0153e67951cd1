/*
 * Checks the rules under the key panel one class at a time: FKeyPageController's page arithmetic,
 * KeyLabel's shortening of a label to its width, ImageUtility.CreateRegion's cut-out of a colour
 * key, and ImageUtility.LoadImage's lookup of embedded images. Only the label test shows a form,
 * so that the label has a real size to measure against. The other tests work on plain objects.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IpptCtrl.FlexibleKey;
using IpptCtrl.Text;
using IpptCtrl.Tools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the key panel rests on: paging, label shortening, shapes and image loading.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void PagesSplitTheItemsWithTheRemainderLastAndWrapToTheFirst()
        {
            // 24 items at 10 per page give pages of 10, 10 and 4, so Maximum is 3.
            FKeyPageController lPages = new FKeyPageController();
            lPages.ItemsMax = 24;
            lPages.ItemsPerPage = 10;
            uint lPage = 0, lFirst = 0, lItems = 0;

            Assert.Equal(3u, lPages.Maximum);
            // NextPage moves from page 0 to page 1, which starts at item 10 and holds 10 items,
            // and returns true.
            Assert.True(lPages.NextPage(ref lPage, ref lFirst, ref lItems));
            Assert.Equal(new uint[] { 1, 10, 10 }, new[] { lPage, lFirst, lItems });
            lPages.NextPage(ref lPage, ref lFirst, ref lItems);
            // The last page starts at 20 and holds the remaining 24 - 20 = 4 items.
            Assert.Equal(new uint[] { 2, 20, 4 }, new[] { lPage, lFirst, lItems });
            // CurrentPage fills in the current page's values without moving.
            lPages.CurrentPage(ref lPage, ref lFirst, ref lItems);
            Assert.Equal(new uint[] { 2, 20, 4 }, new[] { lPage, lFirst, lItems });
            // Going past the last page wraps to page 0, with a full 10 items.
            lPages.NextPage(ref lPage, ref lFirst, ref lItems);
            Assert.Equal(new uint[] { 0, 0, 10 }, new[] { lPage, lFirst, lItems });

            // One page only: NextPage stays and says so.
            lPages.ItemsMax = 0;
            // Even with no items there is one page, so NextPage has nowhere to go and returns
            // false.
            Assert.Equal(1u, lPages.Maximum);
            Assert.False(lPages.NextPage(ref lPage, ref lFirst, ref lItems));
        }

        [Fact]
        public void LongLabelIsCutWithAnEllipsisAndAShortOneIsShownWhole()
        {
            using (Form lHost = new Form())
            {
                KeyLabel lLabel = new KeyLabel(KeyLabel.LayoutAlign.Left);
                lHost.Controls.Add(lLabel);
                lHost.Show();
                // The inner label is read by reflection, because the shortened text it shows
                // differs from KeyLabel.Text.
                Label lShown = (Label)typeof(KeyLabel).GetField("mLabelText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lLabel);

                // Text is trimmed of outer spaces, while the shown copy keeps a prefix and ends
                // with "...".
                lLabel.Text = "  A rather long key label  ";
                Assert.Equal("A rather long key label", lLabel.Text);
                Assert.EndsWith("...", lShown.Text);
                string lKept = lShown.Text.Substring(0, lShown.Text.Length - 3);
                Assert.StartsWith(lKept, "A rather long key label");
                Assert.NotEqual(string.Empty, lKept);
                using (Graphics lGraphics = lShown.CreateGraphics())
                {
                    // The shortened text fits the width within a pixel, but one more kept
                    // character would not. The cut therefore keeps as many characters as fit.
                    Assert.True(lGraphics.MeasureString(lShown.Text, lShown.Font).Width <= lShown.Width + 1);
                    Assert.True(lGraphics.MeasureString(lLabel.Text.Substring(0, lKept.Length + 1) + "...", lShown.Font).Width > lShown.Width - 1);
                }

                // A text that fits is shown whole, with no ellipsis.
                lLabel.Text = "Line 1";
                Assert.Equal("Line 1", lShown.Text);
            }
        }

        [Fact]
        public void RegionLeavesOutTheColourKeyPixels()
        {
            // Row 0: K K X X X K; row 1: X K X X X X; row 2: all K.
            using (Bitmap lBitmap = new Bitmap(6, 3))
            {
                string[] lRows = { "KKXXXK", "XKXXXX", "KKKKKK" };
                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 6; x++)
                        lBitmap.SetPixel(x, y, lRows[y][x] == 'K' ? Color.Magenta : Color.Gray);

                // The region leaves out every magenta pixel. Row 1 is split around x = 1, and row
                // 2 adds nothing.
                Region lRegion = ImageUtility.CreateRegion(lBitmap, Color.Magenta);
                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 6; x++)
                        Assert.True(lRegion.IsVisible(x, y) == (lRows[y][x] == 'X'), "pixel " + x + "," + y);
            }
        }

        [Fact]
        public void LoadImageGivesTheNamedImageOrFalseAndKeepsTheOldOne()
        {
            Assembly lAssembly = typeof(ImageUtility).Assembly;
            Image lImage = null;

            // Images are found by namespace plus file name in the IpptCtrl assembly; a hit returns
            // true.
            Assert.True(ImageUtility.LoadImage(lAssembly, "IpptCtrl.IpptImages", "page_normal.png", ref lImage));
            Assert.Equal(new Size(40, 16), lImage.Size);
            Image lLoaded = lImage;
            // A missing namespace or an empty name returns false and leaves the old image in
            // place.
            Assert.False(ImageUtility.LoadImage(lAssembly, "IpptCtrl.Missing", "page_normal.png", ref lImage));
            Assert.Same(lLoaded, lImage);
            Assert.Equal(new Size(40, 16), lImage.Size);
            Assert.False(ImageUtility.LoadImage(lAssembly, "IpptCtrl.IpptImages", string.Empty, ref lImage));
            Assert.Same(lLoaded, lImage);
            // A missing file name in an existing namespace also returns false, but it sets the
            // image to null.
            Assert.False(ImageUtility.LoadImage(lAssembly, "IpptCtrl.IpptImages", "missing.png", ref lImage));
            Assert.Null(lImage);
        }
    }
}
