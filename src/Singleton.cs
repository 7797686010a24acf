/// <summary>
/// Lazily creates a single T with its parameterless constructor on the first access of get, then
/// reuses it.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T instance = default(T);

    #region Static Interface

    public static T get
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    #endregion
}
