using System;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// A dialog drawn with IMGUI; a button closes it, then runs its action. Closing by the close
    /// button or the background counts as the second button.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        PopupBuilder m_Builder;

        public static void Show(PopupBuilder builder)
        {
            new GameObject("Popup").AddComponent<Popup>().m_Builder = builder;
        }

        void OnGUI()
        {
            float w = Screen.width, h = Screen.height;
            // The invisible full-screen button lies under the dialog.
            if (m_Builder.canBackgroundClose && GUI.Button(new Rect(0, 0, w, h), string.Empty))
                Close(m_Builder.secondAction);
            GUI.Box(new Rect(w / 4, h / 4, w / 2, h / 2), m_Builder.title + "\n" + m_Builder.text);
            if (m_Builder.closeButton && GUI.Button(new Rect(3 * w / 4 - 40, h / 4, 40, 40), "X"))
                Close(m_Builder.secondAction);
            if (m_Builder.firstIcon != null)
                GUI.DrawTexture(new Rect(w / 4 + 10, h / 2 + 60, 40, 40), m_Builder.firstIcon.texture);
            if (m_Builder.firstIconText != null)
                GUI.Label(new Rect(w / 4 + 50, h / 2 + 60, 60, 40), m_Builder.firstIconText);
            if (m_Builder.firstButton != null && GUI.Button(new Rect(w / 4 + 10, h / 2 + 20, w / 4 - 20, 40), m_Builder.firstButton))
                Close(m_Builder.firstAction);
            if (m_Builder.secondButton != null && GUI.Button(new Rect(w / 2 + 10, h / 2 + 20, w / 4 - 20, 40), m_Builder.secondButton))
                Close(m_Builder.secondAction);
        }

        void Close(Action action)
        {
            Destroy(gameObject);
            if (action != null)
                action();
        }
    }
}
