// Stand-in for the Java bridge to the phone's step-sync plugin and Google Fit behind it. Login and Logout
// are accepted (signed in). GetSteps answers one frame later, as the plugin does, by sending PassGoogleSteps
// with that day's step count to the object AndroidGoogleIntegration. The count is the device's: the
// environment variable FIT_STEPS (steps walked each day), 0 when unset.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }
        public T Call<T>(string methodName, params object[] args) { return (T)(object)new AndroidJavaObject(methodName); }

        public void CallStatic(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "Login":
                case "Logout":
                    return;
                case "GetSteps":
                    string steps = Environment.GetEnvironmentVariable("FIT_STEPS");
                    int count = int.TryParse(steps, out int n) ? n : 0;
                    Engine.NextFrame(() => GameObject.Find("AndroidGoogleIntegration").SendMessage("PassGoogleSteps", count.ToString()));
                    return;
            }
            throw new Exception("java.lang.NoSuchMethodError: no static method " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
