// Stand-in for the Firebase SDK (app and analytics): the dependency check always succeeds,
// and each logged event is printed on one line.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Answers a moment later, as the real check does, on another thread.
            return Task.Delay(50).ContinueWith(t => DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string name;
        readonly string value;

        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("Firebase: " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
                LogEvent(name);
            else
                Console.WriteLine("Firebase: " + name + " " + string.Join<Parameter>(", ", parameters));
        }
    }
}
