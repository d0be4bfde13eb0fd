/// <summary>
/// 被观察者
/// </summary>
public interface IObservable
{
    void AddObserver(IObserver observer);
    /// <summary>
    /// Takes no observer argument, unlike AddObserver.
    /// </summary>
    void RemoveObserver();
    void NotifyObservers();
}
