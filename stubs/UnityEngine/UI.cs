// Plain stand-in for the Unity engine's UI: the host presses the buttons; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;

public class Button : Behaviour
{
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

public class Text : Behaviour
{
    public string text;
}
