using System.Windows.Forms;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for a list of key data.
    /// </summary>
    public interface IKeyList
    {
        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        /// <param name="param">action parameter</param>
        /// <param name="state">editor state that is set after pressing a key</param>
        /// <param name="leaveState">editor state that is set for this editor key</param>
        void Add(Keys keys, KeyEventEx action, object param, int state, int leaveState);

        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        /// <param name="state">editor state that is set after pressing a key</param>
        /// <param name="leaveState">editor state that is set for this editor key</param>
        void Add(Keys keys, KeyEvent action, int state, int leaveState);

        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        /// <param name="param">action parameter</param>
        void Add(Keys keys, KeyEventEx action, object param);

        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        void Add(Keys keys, KeyEvent action);

        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        /// <param name="param">action parameter</param>
        void AddNormal(Keys keys, KeyEventEx action, object param);

        /// <summary>
        /// Adds an item to the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="action">editor event that occurs when key is pressed</param>
        void AddNormal(Keys keys, KeyEvent action);

        /// <summary>
        /// Removes data about a key with all state.
        /// </summary>
        /// <param name="keys">Keys that defines an editor key.</param>
        void Remove(Keys keys, int state);

        /// <summary>
        /// Removes data about a key.
        /// </summary>
        /// <param name="keys">Keys that defines an editor key.</param>
        void Remove(Keys keys);

        /// <summary>
        /// Clears all key data.
        /// </summary>
        void Clear();

        /// <summary>
        /// Executes an editor event for specified keys and editor state.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="state">editor state</param>
        /// <returns>true if an editor event founded</returns>
        bool ExecuteKey(Keys keys, ref int state);

        /// <summary>
        /// Determines whether these key data is in the KeyList.
        /// </summary>
        /// <param name="keys">keys that defines an editor key</param>
        /// <param name="state">editor state</param>
        /// <returns>true if key data is found in the KeyList</returns>
        bool FindKey(Keys keys, int state);

        /// <summary>
        /// The list of editor event handlers.
        /// </summary>
        IEventHandlers Handlers { get; }

        /// <summary>
        /// A list of key data that contained by this control.
        /// </summary>
        IKeyData[] EventData { get; }
    };

}
