using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>Delegates used to hand controller events over to the view's thread.</summary>
	public delegate void stringDelegateType(string text);

	public delegate void noArgDelegateType();

	public delegate void executionStatusChangedEventArgsDelegateType(ExecutionStatusChangedEventArgs e);
}
