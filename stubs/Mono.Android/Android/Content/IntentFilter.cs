// Stands in for Xamarin.Android's Mono.Android (namespace Android.Content): IntentFilter, the actions a receiver
// listens to.
using System.Collections.Generic;

namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action)
        {
            // Null actions are skipped silently here, whereas Android's addAction throws on null.
            if (action != null && !actions.Contains(action))
                actions.Add(action);
        }

        public int CountActions()
        {
            return actions.Count;
        }

        public string GetAction(int index)
        {
            return actions[index];
        }

        public bool HasAction(string action)
        {
            return action != null && actions.Contains(action);
        }
    }
}
