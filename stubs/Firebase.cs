// Stand-in for the Firebase Analytics SDK: logging an event prints it.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Console.WriteLine("analytics " + name); }
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Console.WriteLine("analytics " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
