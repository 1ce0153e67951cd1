/*
 * Lets an object receive numbered steps from a timer pulse.
 */
namespace IpptCtrl.Tools
{
	public interface IPulsable
	{
		void OnTimerPulsed(int inStep);
	}
}
