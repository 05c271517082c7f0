/*
 * Reply that acknowledges an IPC request and marks it as the last response.
 */
using MEQ3.Core.IPC;

namespace MEQ3.Core.Services.ApplicationEvents
{
	public class Acknoweledge : IApplicationResponse
	{
		IPCResponse IApplicationResponse.ConvertToProto()
		{
			return new IPCResponse()
			{
				Acknowledgement = new(),
				MoreResponses = false,
			};
		}
	}
}
