/// <summary>
/// 观察者：被观察者变化时收到通知
/// </summary>
public interface IObserver
{
    void OnNotify();
}
