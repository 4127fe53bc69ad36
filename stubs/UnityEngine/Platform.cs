// Stand-in for the game engine (UnityEngine): the mobile platform (Java calls are logged), vibration and network address.
using System;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    /// <summary>A Java object of the platform; each call is logged, and the platform answers by messaging scene objects.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string javaName;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava: " + javaName + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(javaName + "." + fieldName);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava: " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// Nothing is called in Java: the call is only logged and default(T) returned, where the
        /// engine returns the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only logs here; the engine makes the device vibrate.
            Debug.Log("Handheld.Vibrate");
        }
    }

    public struct NetworkPlayer
    {
        /// <summary>The machine's first IPv4 address other than loopback, or empty.</summary>
        public string ipAddress
        {
            get
            {
                try
                {
                    foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
                    {
                        if (a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)) return a.ToString();
                    }
                }
                catch (Exception)
                {
                }
                return string.Empty;
            }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }
}
