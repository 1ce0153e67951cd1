using System.Windows.Forms;

namespace IpptCtrl
{
    /// <summary>
    /// Common base of the composite controls of this library: FKeyGroup, FKeyGroupItem and
    /// KeyLabel.
    /// </summary>
    public class BaseUserControl : UserControl
    {
    }
}
