/*
 * Contract for replies that convert themselves into an IPC response message.
 */
using MEQ3.Core.IPC;
using System.Collections.Concurrent;
using System.Threading.Channels;

namespace MEQ3.Core.Services.ApplicationEvents
{
	public interface IApplicationResponse
	{
		internal IPCResponse ConvertToProto();
	}
}
