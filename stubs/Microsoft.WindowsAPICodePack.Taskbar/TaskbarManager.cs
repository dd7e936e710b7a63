// Stand-in for the Windows 7 taskbar API of Microsoft.WindowsAPICodePack.Taskbar (an outside library no
// registry serves). There is no Windows taskbar here, so IsPlatformSupported is false and the progress calls,
// which callers make only when it is true, show nothing.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The state of the progress shown on the program's taskbar button.
    /// </summary>
    public enum TaskbarProgressBarState
    {
        NoProgress,
        Normal
    }

    /// <summary>
    /// The program's taskbar button.
    /// </summary>
    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager()
        {
        }

        /// <summary>
        /// False: this system has no Windows 7 taskbar.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public static TaskbarManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Shows nothing: there is no taskbar button to show progress on.
        /// </summary>
        public void SetProgressState(TaskbarProgressBarState state)
        {
        }

        /// <summary>
        /// Shows nothing: there is no taskbar button to show progress on.
        /// </summary>
        public void SetProgressValue(int currentValue, int maximumValue)
        {
        }
    }
}
