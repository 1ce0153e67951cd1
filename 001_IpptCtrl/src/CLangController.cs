using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IpptCtrl
{
    /// <summary>
    /// Texts of one language, read from a UTF-8 file of "[section]" lines followed by
    /// "key=value" lines.
    /// </summary>
    public class CLangController
    {
        private Dictionary<string, Dictionary<string, string>> mSections = new Dictionary<string, Dictionary<string, string>>();

        public CLangController(string inFileName)
        {
            Dictionary<string, string> lSection = null;

            foreach (string lRawLine in File.ReadAllLines(inFileName, Encoding.UTF8))
            {
                string lLine = lRawLine.Trim();

                if (lLine.StartsWith("[") && lLine.EndsWith("]"))
                {
                    string lName = lLine.Substring(1, lLine.Length - 2).Trim();
                    if (!mSections.TryGetValue(lName, out lSection))
                    {
                        lSection = new Dictionary<string, string>();
                        mSections.Add(lName, lSection);
                    }
                }
                else if (lSection != null)
                {
                    // Lines before the first section and lines without a key are skipped.
                    int lEquals = lLine.IndexOf('=');
                    if (lEquals > 0)
                    {
                        lSection[lLine.Substring(0, lEquals).Trim()] = lLine.Substring(lEquals + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// The text of inKey in inSection, or string.Empty when either is missing.
        /// </summary>
        public string GetItem(string inSection, string inKey)
        {
            Dictionary<string, string> lSection;
            string lValue;

            if (mSections.TryGetValue(inSection, out lSection) && lSection.TryGetValue(inKey, out lValue))
                return lValue;

            return string.Empty;
        }
    }
}
