namespace IpptCtrl.Buttons
{
    /// <summary>
    /// A plain image button: the unlit states of MultiStateButton, with no lamp colours loaded.
    /// </summary>
    public class StandardButton : MultiStateButton
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="inNormal">The normal state</param>
        /// <param name="inFocused">The focused state</param>
        /// <param name="inPressed">The pressed state</param>
        /// <param name="inDisabled">The disabled state</param>
        public StandardButton(string inNormal, string inFocused, string inPressed, string inDisabled)
            : base(inNormal, inFocused, inPressed, inDisabled)
        {
        }
    }
}
