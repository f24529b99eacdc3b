// Stand-in for Unity Standard Assets' CrossPlatformInputManager (mobile input): named virtual buttons that keep their state.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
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

        public static bool GetButton(string name) { return buttons.TryGetValue(name, out var b) && b.GetButton; }
        public static bool GetButtonDown(string name) { return buttons.TryGetValue(name, out var b) && b.GetButtonDown; }
        public static bool GetButtonUp(string name) { return buttons.TryGetValue(name, out var b) && b.GetButtonUp; }

        // A press or release seen by the game's next Update: down and up hold only in the frame after the one they happened in.
        public class VirtualButton
        {
            int pressedFrame = -5, releasedFrame = -5;
            bool pressed;

            public VirtualButton(string name) { this.name = name; }

            public string name { get; private set; }
            public bool GetButton { get { return pressed; } }
            public bool GetButtonDown { get { return pressedFrame - Time.frameCount == -1; } }
            public bool GetButtonUp { get { return releasedFrame == Time.frameCount - 1; } }

            public void Pressed()
            {
                if (pressed) return;
                pressed = true;
                pressedFrame = Time.frameCount;
            }

            public void Released()
            {
                pressed = false;
                releasedFrame = Time.frameCount;
            }
        }
    }
}
