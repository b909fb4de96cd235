// Stand-in for Unity's bridge to Java (AndroidJavaClass, AndroidJavaObject): a call by name
// reaches the method of that name on the stand-in class (see stubs/UnityPlayer.cs).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly object m_target;
        private readonly Type m_type;

        internal AndroidJavaObject(object target, Type type)
        {
            m_target = target;
            m_type = type;
        }

        public void Call(string methodName, params object[] args)
        {
            m_type.GetMethod(methodName).Invoke(m_target, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)m_type.GetMethod(methodName).Invoke(null, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)m_type.GetField(fieldName).GetValue(null);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Type.GetType(className))
        {
        }
    }
}
