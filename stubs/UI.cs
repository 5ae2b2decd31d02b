// Stand-in for Unity's uGUI components and event system interfaces (the host engine is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Offers only AddListener and Invoke, unlike Unity's UnityEvent-based class, which can
        /// also remove listeners.
        /// </summary>
        public class ButtonClickedEvent
        {
            List<Action> m_Calls = new List<Action>();

            public void AddListener(Action call) => m_Calls.Add(call);

            public void Invoke() => new List<Action>(m_Calls).ForEach(call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
