// Stand-in for Unity's UI (UnityEngine.UI Text, Image, Button) and UnityEvent: plain components with the
// members the game's scripts use, written for this project; drawing is left to no one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    internal class PersistentCall
    {
        internal Component target;
        internal string method;
        internal object argument;
    }

    public class UnityEvent
    {
        internal readonly List<PersistentCall> persistent = new List<PersistentCall>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // Calls the layout's links, then the added listeners; an exception is logged, as Unity's UI does.
        public void Invoke()
        {
            foreach (PersistentCall call in persistent.ToArray())
            {
                MethodInfo m = Player.FindMethod(call.target.GetType(), call.method);
                Player.Call(call.target, m, m.GetParameters().Length == 0 ? null : new[] { call.argument });
            }
            foreach (UnityAction action in listeners.ToArray())
                Player.Call(action.Target, action.Method, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
