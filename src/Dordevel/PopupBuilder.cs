/*
 * Collects what a Popup draws and which actions its buttons run, through chained setters that
 * begin with Create and end with Popup.Show.
 */
using System;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// What a popup shows; each setter returns the builder so calls chain.
    /// </summary>
    public class PopupBuilder
    {
        /// <summary>
        /// Title and text start out empty, not null, because Popup joins them into one string.
        /// </summary>
        public string title = string.Empty;
        public string text = string.Empty;
        /// <summary>
        /// A button whose text stays null is not drawn.
        /// </summary>
        public string firstButton;
        public Action firstAction;
        public Sprite firstIcon;
        public string firstIconText;
        public string secondButton;
        public Action secondAction;
        public bool closeButton;
        public bool canBackgroundClose;

        public static PopupBuilder Create()
        {
            return new PopupBuilder();
        }

        public PopupBuilder SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        public PopupBuilder SetText(string text)
        {
            this.text = text;
            return this;
        }

        /// <summary>
        /// A missing icon or icon text clears any that were set before.
        /// </summary>
        public PopupBuilder SetFirstButton(string text, Action action, Sprite icon = null, string iconText = null)
        {
            firstButton = text;
            firstAction = action;
            firstIcon = icon;
            firstIconText = iconText;
            return this;
        }

        /// <summary>
        /// This action also runs when the dialog is closed by the X button or by a background
        /// click.
        /// </summary>
        public PopupBuilder SetSecondButton(string text, Action action)
        {
            secondButton = text;
            secondAction = action;
            return this;
        }

        public PopupBuilder SetCloseButton(bool show = true)
        {
            closeButton = show;
            return this;
        }

        public PopupBuilder SetCanBackgroundClose(bool can)
        {
            canBackgroundClose = can;
            return this;
        }
    }
}
