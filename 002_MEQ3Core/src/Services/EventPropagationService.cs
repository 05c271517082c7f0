/*
 * Sends application events to handlers registered by event type, keyed by the type's full name. An
 * IPC request becomes an event, goes to every handler for its runtime type, and gets a default
 * response if no handler sent one. Each key holds a typed container: ISingleHandlerEvent types
 * keep only the latest handler, while other types collect handlers that run together and are
 * awaited as a group.
 */
using MEQ3.Core.Contracts.Services;
using MEQ3.Core.IPC;
using MEQ3.Core.Services.ApplicationEvents;
using System.IO;

namespace MEQ3.Core.Services
{

   internal class EventPropagationService : IEventPropagationService
   {
      async Task IEventPropagationService.SendEvent(IPCRequest request, Stream responseStream)
      {
         var ae = ApplicationEvent.ApplicationEventForProto(request, responseStream);
         await ((IEventPropagationService)this).SendEvent(ae);
         // Checked after all handlers have finished, so the default response goes out only when
         // none of them responded.
         if (ae is ApplicationEvent cae && cae.ResponsesSent == 0)
         {
            await cae.SendDefaultResponse();
         }
      }

      Task IEventPropagationService.SendEvent(IApplicationEvent applicationEvent)
      {
         // Looks up the exact runtime type name, so handlers registered for a base type never see
         // derived events; with no container the send completes at once.
         if (listeners.TryGetValue(applicationEvent.GetType().FullName ?? "", out var container))
            return container.TryEmit(applicationEvent);
         return Task.CompletedTask;
      }

      public void RegisterEvent<T>(ApplicationEventHandler<T> handler) where T : IApplicationEvent
      {
         if (listeners.TryGetValue(typeof(T).FullName, out var container))
         {
            if (container is Container<T> subCont)
               if (typeof(T).IsAssignableTo(typeof(ISingleHandlerEvent)))
                  subCont.SetSingle(handler);
               else
                  subCont.Events += handler;
         }
         else
         {
            var container2 = new Container<T>();
            container2.Events += handler;
            listeners[typeof(T).FullName] = container2;
         }
      }
      public void UnregisterEvent<T>(ApplicationEventHandler<T> handler) where T : IApplicationEvent
      {
         if (listeners.TryGetValue(typeof(T).FullName, out var container))
         {
            if (container is Container<T> subCont)
               subCont.Events -= handler;
         }
      }
      private readonly Dictionary<string, Container> listeners = [];
      private abstract class Container
      {
         public abstract Task<bool> TryEmit(IApplicationEvent iae);
      }
      private class Container<T> : Container where T : IApplicationEvent
      {
         public event ApplicationEventHandler<T>? Events;
         public void SetSingle(ApplicationEventHandler<T> aeh)
         {
            // Clearing first leaves exactly one handler, the one passed in.
            Events = null;
            Events += aeh;
         }
         public override Task<bool> TryEmit(IApplicationEvent iae)
         {
            if (iae is T tIae)
            {
               if (Events is var evH && evH != null)
                  return Task.WhenAll(Array.ConvertAll(evH.GetInvocationList(), d => ((ApplicationEventHandler<T>)d)(tIae))).ContinueWith(_ => true);
               return Task.FromResult(true);
            }
            return Task.FromResult(false);
         }
      }
   }
}
