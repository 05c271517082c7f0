/*
 * Implements IParameterDataService with nothing but an empty constructor.
 */
using MEQ3.Core.Contracts.Services;

namespace MEQ3.Core.Services;

public class ParameterDataService : IParameterDataService
{
   public ParameterDataService()
   {
   }
}
