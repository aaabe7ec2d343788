// 单例基类：PlayerData、BatNet、GameManager、HttpConnection、TextTool 继承它，Singleton<X>.Instance 在第一次使用时创建 X。
public class Singleton<T> where T : class, new()
{
    private static T instance;
    private static readonly object locker = new object();

    public static T Instance
    {
        get
        {
            // The outer check skips the lock once the instance exists. The inner check stops two
            // threads that both saw null from each creating one.
            if (instance == null)
            {
                // GameMainThread 还有一个后台线程，创建时加锁，保证只有一个实例
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new T();
                    }
                }
            }
            return instance;
        }
    }
}
