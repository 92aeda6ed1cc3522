// A stand-in for the Unity engine, written for this project; it is not a rebuild of Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>A button that the scenes wire to a method, as Unity's scenes do; the host clicks it.</summary>
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (Action call in listeners)
                {
                    call();
                }
            }
        }
    }
}
