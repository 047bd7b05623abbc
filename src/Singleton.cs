using System;

/// <summary>
/// Plain lazy singleton; the instance is made on first use through the subclass's private
/// constructor.
/// </summary>
public class Singleton<T> where T : class
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return m_instance;
        }
    }
}
