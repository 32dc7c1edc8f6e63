using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Collections.Generic;

namespace RalviZa.UI
{
    public partial class App : Application
    {
        /// <summary>
        /// Static, so values are shared by all pages and last only as long as the process.
        /// </summary>
        private static Dictionary<string, object> GlobalBuffer=new Dictionary<string,object>();
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }


        /// <summary>
        /// Returns null for a missing key, so a stored null and an absent key look the same. A null
        /// key throws.
        /// </summary>
        public static object GetGlobalBuffer(string key)
        {
            if (GlobalBuffer.ContainsKey(key))
            {
                return GlobalBuffer[key];
            }
            return null;
        }

        /// <summary>
        /// Adds or replaces the value, so a later call for the same key overwrites the earlier one.
        /// </summary>
        public static void SetGlobalBuffer(string key, object value)
        {
            if (GlobalBuffer.ContainsKey(key))
            {
                GlobalBuffer[key] = value;
            }
            else
            {
                GlobalBuffer.Add(key,value);
            }
        }
        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                
                // Keeps the screen from locking while debugging; this is only applied when a
                // debugger is attached.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

        }

        // 应用程序启动(例如，从“开始”菜单启动)时执行的代码
        // 此代码在重新激活应用程序时不执行
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {


        }

        // 应用程序激活(被置于前台)时执行的代码
        // 此代码在首次启动应用程序时不执行
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {

        }

        // 应用程序停用(发送到后台)时执行的代码
        // 此代码在应用程序关闭时不执行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {

        }

        // 应用程序关闭(例如，用户点击“后退”)时执行的代码
        // 此代码在应用程序停用时不执行
        private void Application_Closing(object sender, ClosingEventArgs e)
        {

        }

        // 导航到失败时执行的代码
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // 出现未处理的异常时执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so without a debugger the exception still ends the app.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization

        // 避免双重初始化
        private bool phoneApplicationInitialized = false;

        // 请勿向此方法中添加任何其他代码
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // 创建框架，但先不将它设置为 RootVisual；这允许初始
            // 屏幕保持活动状态，直到准备呈现应用程序。
            RootFrame = new TransitionFrame();
            // The frame becomes RootVisual only after the first navigation completes.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航故障
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 确保我们不会再次初始化
            phoneApplicationInitialized = true;
        }

        // 请勿向此方法中添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 将 RootVisual 设置为 PhoneApplicationFrame，以便显示应用程序。
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 删除此处理程序，因为它不再是必需的
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
