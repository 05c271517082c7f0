/*
 * Contract for sending an open-window request, or a set of file paths to open.
 */
namespace MEQ3.Core.Contracts.Services
{
	public interface IApplicationControlClient
	{
		Task SendOpenWindow();
		Task SendOpenFile(IEnumerable<string> file);
	}
}
