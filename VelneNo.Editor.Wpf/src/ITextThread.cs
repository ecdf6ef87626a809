using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    /// <summary>
    /// An abstract interface for a thread object.
    /// </summary>
    public interface ITextThread
    {
        /// <summary>
        /// Starts separate thread in the Editor.
        /// </summary>
        /// <param name="action">The main work object.</param>
        /// <param name="start">The initializing object.</param>
        /// <param name="end">The finalizing object.</param>
        /// <param name="stop">The object called when stopping thread.</param>
        void StartThread(ThreadProc action, ThreadProc start, ThreadProc end, ThreadProc stop);

        /// <summary>
        /// Stops thread in the Editor.
        /// </summary>
        /// <param name="action">The main work object.</param>
        /// <param name="wait">true, to block until thread causes the loop to terminat; otherwise, false.</param>
        void StopThread(ThreadProc action, bool wait);

    }

}
