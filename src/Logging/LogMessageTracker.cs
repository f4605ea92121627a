using System.Collections.Concurrent;

namespace Framework.Web.Types.Logging
{
    /// <summary>
    /// Tracks the number of times that a specific message has been logged
    /// for the lifetime of this instance of the object
    /// </summary>
    public class LogMessageTracker
    {
        /// <summary>
        /// Default message dictionary for counting
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _messageDictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogMessageTracker" /> class.
        /// </summary>
        public LogMessageTracker()
        {
            _messageDictionary = new ConcurrentDictionary<string, int>();
        }

        /// <summary>
        /// Resets the message tracker count.
        /// </summary>
        public void Reset()
        {
            _messageDictionary.Clear();
        }

        /// <summary>
        /// Resets a single message in the message tracker.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>True if the message was removed from tracking (it was previously logged), otherwise false</returns>
        public bool Reset(string message)
        {
            // The stored count is discarded. The result is true only if the message was being
            // tracked.
            return _messageDictionary.TryRemove(message, out _);
        }

        /// <summary>
        /// Determines if this message is new.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>
        /// 	<c>true</c> if the message is new; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Invalid messages are never believed to be new.
        /// </remarks>
        public bool IsNewMessage(string message)
        {
            // Blank messages are never counted and are never reported as new.
            if (string.IsNullOrWhiteSpace(message))
            {
                return false;
            }

            // The count is incremented atomically, giving 1, 2, 3 and so on. Only the call that
            // stores 1 reports the message as new.
            return _messageDictionary.AddOrUpdate(message, 1, (key, previous) => previous + 1) == 1;
        }

        /// <summary>
        /// Returns the number of times this specific message has been logged.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The number of times the message has been logged.</returns>
        public int MessageCount(string message)
        {
            // An untracked message reports 0. A null message throws from TryGetValue.
            return _messageDictionary.TryGetValue(message, out int count) ? count : 0;
        }

        /// <summary>
        /// Gets the number of unique messages that have been logged
        /// </summary>
        /// <value>The count.</value>
        public int Count => _messageDictionary.Count;
    }
}
