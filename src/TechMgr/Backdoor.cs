using System;
using System.Collections.Generic;

namespace TechMgr
{
    public delegate void OnBackdoorAuthorized();

    /// <summary>
    /// The debug panel: once authorized, each part adds its titled buttons; a pressed button runs
    /// its action; the panel shows the last status; the knob that opens it can be shown or hidden.
    /// </summary>
    public static class Backdoor
    {
        private static readonly List<KeyValuePair<string, Action>> s_items = new List<KeyValuePair<string, Action>>();

        public static OnBackdoorAuthorized onBackdoorAuthorizedDelegate;

        private static bool s_authorized;

        public static bool IsKnobEnabled { get; private set; } = true;

        public static string Status { get; private set; } = string.Empty;

        /// <summary>
        /// Titles, spacings (empty) and button labels, in the order added.
        /// </summary>
        public static List<string> Items
        {
            get { return s_items.ConvertAll(item => item.Key); }
        }

        public static void Authorize()
        {
            if (s_authorized)
            {
                return;
            }
            s_authorized = true;
            if (onBackdoorAuthorizedDelegate != null)
            {
                onBackdoorAuthorizedDelegate();
            }
        }

        public static void AddTitle(string title)
        {
            s_items.Add(new KeyValuePair<string, Action>(title, null));
        }

        public static void AddSpacing()
        {
            s_items.Add(new KeyValuePair<string, Action>(string.Empty, null));
        }

        public static void AddButton(string label, Action onClick)
        {
            s_items.Add(new KeyValuePair<string, Action>(label, onClick));
        }

        /// <summary>
        /// Presses the first button with this label under the title given.
        /// </summary>
        public static void Press(string title, string label)
        {
            int start = s_items.FindIndex(item => item.Key == title);
            int index = s_items.FindIndex(start + 1, item => item.Key == label && item.Value != null);
            s_items[index].Value();
        }

        public static void SetStatus(string status)
        {
            Status = status;
        }

        public static void EnableKnob()
        {
            IsKnobEnabled = true;
        }

        public static void DisableKnob()
        {
            IsKnobEnabled = false;
        }

        /// <summary>
        /// Closes the panel and drops its buttons, as a new start of the app does.
        /// </summary>
        public static void Reset()
        {
            s_items.Clear();
            s_authorized = false;
            IsKnobEnabled = true;
            Status = string.Empty;
            onBackdoorAuthorizedDelegate = null;
        }
    }
}
