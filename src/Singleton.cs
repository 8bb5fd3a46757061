/// <summary>
/// Plain (non-MonoBehaviour) singleton, made on the first Get.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T Get()
    {
        if (_instance == null)
        {
            _instance = new T();
        }
        return _instance;
    }
}
