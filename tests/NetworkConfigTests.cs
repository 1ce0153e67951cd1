/*
 * Checks the network settings dialog through its modal loop, and the INI-style language file that
 * supplies its texts. The dialog tests register a Ui.WhenModal action before calling ShowDialog,
 * because ShowDialog blocks; the action types addresses and clicks the buttons until the dialog
 * closes, and the test then checks the DialogResult and the stored fields. NewDialog and the first
 * test read the same lang_en.ini, so expected texts are looked up in it rather than written out.
 * The last test writes its own language file to check how sections and keys are found.
 */
using System;
using System.IO;
using System.Windows.Forms;
using IpptCtrl;
using software_ippt;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Network Setting dialog as Program shows it, and the language file behind its texts.
    /// </summary>
    public class NetworkConfigTests : UiTest
    {
        /// <summary>
        /// Resolved against the base directory, so the file has to sit next to the test assembly at
        /// run time.
        /// </summary>
        private static readonly string LANGUAGE_FILE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang_en.ini");

        private static NetworkConfigUI2 NewDialog()
        {
            NetworkConfigUI2 lDialog = new NetworkConfigUI2();
            // The texts must be loaded before ShowDialog, since the test compares the title and
            // the Ok caption with the file's entries.
            lDialog.InitializeLanguageSet(new CLangController(LANGUAGE_FILE));
            return lDialog;
        }

        [Fact]
        public void OkKeepsTheDialogOpenOnAWrongAddressAndStoresValidOnes()
        {
            // A second controller on the same file gives the expected texts without hard-coding
            // them.
            CLangController lTexts = new CLangController(LANGUAGE_FILE);
            using (NetworkConfigUI2 lDialog = NewDialog())
            {
                // The timer behind WhenModal fires inside the modal loop that ShowDialog starts
                // below, so this action runs while ShowDialog is waiting.
                Ui.WhenModal<NetworkConfigUI2>(d =>
                {
                    Button lOk = (Button)d.AcceptButton;
                    ErrorProvider lErrors = Ui.Field<ErrorProvider>(d, "mErrorProvider");
                    Assert.Equal(lTexts.GetItem("main_gui", "G32"), d.Text);
                    Assert.Equal(lTexts.GetItem("main_gui", "K1"), lOk.Text);
                    // With the address field empty, Ok starts disabled, and typing an address
                    // enables it.
                    Assert.False(lOk.Enabled);

                    // The last part is above 255, so Ok is refused: the dialog stays visible and
                    // the error provider shows the P7 text beside the field.
                    d.text_Pbx.Text = "127.0.0.256";
                    Assert.True(lOk.Enabled);
                    lOk.PerformClick();
                    Assert.True(d.Visible);
                    Assert.Equal(lTexts.GetItem("main_gui", "P7"), lErrors.GetError(d.text_Pbx));

                    // The first address is now valid and the second has only three parts, so the
                    // error moves from the first field to the second and mIpAddress stays null;
                    // nothing is stored until both fields pass.
                    d.text_Pbx.Text = "192.0.2.10";
                    d.text_Pbx_2nd.Text = "10.0.0";
                    d.AcceptButton.PerformClick();
                    Assert.True(d.Visible);
                    Assert.Equal(string.Empty, lErrors.GetError(d.text_Pbx));
                    Assert.Equal(lTexts.GetItem("main_gui", "P7"), lErrors.GetError(d.text_Pbx_2nd));
                    Assert.Null(d.mIpAddress);

                    // An empty second address is accepted, and it is stored as an empty string
                    // rather than null.
                    d.text_Pbx_2nd.Text = string.Empty;
                    d.AcceptButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, lDialog.ShowDialog());
                Assert.Equal("192.0.2.10", lDialog.mIpAddress);
                Assert.Equal(string.Empty, lDialog.mIpAddress_2nd);
            }

            // A fresh dialog, so the second case starts with empty fields and no stored addresses.
            using (NetworkConfigUI2 lDialog = NewDialog())
            {
                Ui.WhenModal<NetworkConfigUI2>(d =>
                {
                    d.text_Pbx.Text = "192.0.2.10";
                    d.text_Pbx_2nd.Text = "192.0.2.255";
                    d.AcceptButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, lDialog.ShowDialog());
                Assert.Equal("192.0.2.255", lDialog.mIpAddress_2nd);
            }
        }

        [Fact]
        public void CancelClosesWithoutStoringTheAddresses()
        {
            using (NetworkConfigUI2 lDialog = NewDialog())
            {
                Ui.WhenModal<NetworkConfigUI2>(d =>
                {
                    d.text_Pbx.Text = "192.0.2.10";
                    // Cancel closes the dialog even though a valid address is typed, and
                    // mIpAddress stays null.
                    d.CancelButton.PerformClick();
                });
                Assert.Equal(DialogResult.Cancel, lDialog.ShowDialog());
                Assert.Null(lDialog.mIpAddress);
            }
        }

        [Fact]
        public void LanguageFileGivesTheTextOfAKeyInItsSectionAndEmptyWhenMissing()
        {
            // The temporary file is removed in the finally block, even when an assertion fails.
            string lFile = Path.GetTempFileName();
            try
            {
                // The content covers a key before any section, spaces around '=', a blank line,
                // non-ASCII text read as UTF-8, and main_gui opened twice. K2 from the second
                // main_gui block is still found.
                File.WriteAllText(lFile, "K1=before any section\n[main_gui]\nG32 = Netzwerk-Einstellung\nK1=Übernehmen\n\n[other]\nK2=Nein\n[main_gui]\nK2=Abbrechen\n", System.Text.Encoding.UTF8);
                CLangController lTexts = new CLangController(lFile);

                Assert.Equal("Netzwerk-Einstellung", lTexts.GetItem("main_gui", "G32"));
                Assert.Equal("Übernehmen", lTexts.GetItem("main_gui", "K1"));
                Assert.Equal("Abbrechen", lTexts.GetItem("main_gui", "K2"));
                Assert.Equal("Nein", lTexts.GetItem("other", "K2"));
                // Keys are looked up per section, so K1 from main_gui does not leak into other. A
                // missing key or section gives an empty string.
                Assert.Equal(string.Empty, lTexts.GetItem("other", "K1"));
                Assert.Equal(string.Empty, lTexts.GetItem("main_gui", "P7"));
                Assert.Equal(string.Empty, lTexts.GetItem("missing", "K1"));

                using (NetworkConfigUI2 lDialog = new NetworkConfigUI2())
                {
                    lDialog.InitializeLanguageSet(lTexts);
                    // The dialog's title comes from G32 in main_gui, as this result shows.
                    Assert.Equal("Netzwerk-Einstellung", lDialog.Text);
                }
            }
            finally
            {
                File.Delete(lFile);
            }
        }
    }
}
