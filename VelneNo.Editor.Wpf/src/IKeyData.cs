using System;
using System.Windows.Forms;


namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for data of an editor key.
    /// </summary>
    public interface IKeyData
    {
        /// <summary>
        /// Gets or sets editor key event name.
        /// </summary>
        string EventName { get; set; }

        /// <summary>
        /// Gets or sets keycodes for definiting an editor key.
        /// </summary>
        Keys Keys { get; set; }

		/// <summary>
        /// Gets or sets parameter that passed to an editor key event.
        /// </summary>
        object Param { get; set; }

        /// <summary>
        /// Gets or sets state of editor that is set after pressing a key.
        /// </summary>
        int State { get; set; }

        /// <summary>
        /// Gets or sets state of editor that is set for this editor key.
        /// </summary>
        int LeaveState { get; set; }

        /// <summary>
        /// An editor event that occurs when key is pressed.
        /// </summary>
        KeyEventEx ActionEx { get; set; }

        /// <summary>
        /// An editor event that occurs when key is pressed.
        /// </summary>
        KeyEvent Action { get; set; }
    }
}
