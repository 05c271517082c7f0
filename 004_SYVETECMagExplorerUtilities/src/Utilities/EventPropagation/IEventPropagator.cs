/*
 * Contract for adding and removing delegate listeners and raising them through an Action<T>.
 */
namespace SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

public interface IEventPropagator<T> 
    where T : System.Delegate
{
    void AddListener(T listener);
    void Raise(Action<T> action);
    void RemoveListener(T listener);
}
