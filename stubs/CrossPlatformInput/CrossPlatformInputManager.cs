// Stand-in for Unity Standard Assets' CrossPlatformInputManager (mobile input): named virtual buttons the game registers and presses.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Buttons here only keep their name, since Pressed and Released do nothing; Standard Assets'
    /// buttons record their pressed state and frame for GetButton to read.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        public static bool ButtonExists(string name) { return buttons.ContainsKey(name); }

        public static void RegisterVirtualButton(VirtualButton button)
        {
            if (buttons.ContainsKey(button.name)) Debug.LogError("There is already a virtual button named " + button.name + " registered.");
            else buttons.Add(button.name, button);
        }

        public static VirtualButton VirtualButtonReference(string name) { return buttons.TryGetValue(name, out var b) ? b : null; }

        public static void SetButtonDown(string name)
        {
            if (!ButtonExists(name)) RegisterVirtualButton(new VirtualButton(name));
            buttons[name].Pressed();
        }

        public class VirtualButton
        {
            public VirtualButton(string name) { this.name = name; }

            public string name { get; private set; }
            // Nothing in the game reads a virtual button's state back.
            public void Pressed() { }
            public void Released() { }
        }
    }
}
