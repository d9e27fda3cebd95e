// Stand-in for Plugin.FirebasePushNotification: topic subscriptions and a device token made once per install (kept under the local application data folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static LocalPushNotification Current { get; } = new LocalPushNotification();
    }

    public class LocalPushNotification
    {
        readonly List<string> topics = new List<string>();

        public string[] SubscribedTopics
        {
            get { lock (topics) return topics.ToArray(); }
        }

        public void Subscribe(string topic)
        {
            lock (topics)
            {
                if (!topics.Contains(topic))
                    topics.Add(topic);
            }
        }

        public string Token
        {
            // This stub makes the token locally as a random GUID, while the plugin gets it from
            // Firebase.
            get
            {
                lock (topics)
                {
                    var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                        "Plugin.FirebasePushNotification", "token");
                    if (!File.Exists(path))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    }
                    return File.ReadAllText(path);
                }
            }
        }
    }
}
