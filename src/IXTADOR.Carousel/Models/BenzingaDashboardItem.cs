/*
 * A web item for a dashboard page that logs itself in when the browser lands on a login page.
 * AddressChanged and LoadingStateChanged drive a small state machine. An address containing
 * "/login" or "/dashboard" marks that page as loading, and the end of loading moves to the
 * matching At state. Reaching the login screen triggers AutoLogin, which fills the form by script
 * and clicks submit, at most once per hoursBetweenLogin across all instances.
 */
using CefSharp.Wpf;
using IXTADOR.Carousel.Models.Configuration;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CefSharp;

namespace IXTADOR.Carousel.Models
{
    [Serializable]
    public class BenzingaDashboardItem : WebItem
    {
        private static string username = "YOUR_USERNAME";
        private static string password = "YOUR_PASSWORD";
        private static int hoursBetweenLogin = 1;

        /// <summary>
        /// Static and shared by all instances; starting it hoursBetweenLogin hours in the past lets
        /// the first login attempt run immediately.
        /// </summary>
        private static DateTime lastLoginAttempt = DateTime.Now.AddHours(-hoursBetweenLogin);

        public enum CurrentStates
        {
            NotStarted,
            LoadingLoginScreen,
            AtLoginScreen,
            LoadingDashboard,
            AtDashboard
        }

        private static string dashboardUrl = "https://pro.benzinga.com/dashboard/";

        public CurrentStates CurrentState { get; set; } = CurrentStates.NotStarted;

        /// <summary>
        /// Parameterless constructor for XML deserialization; the browser is attached later through
        /// SetBrowser.
        /// </summary>
        public BenzingaDashboardItem()
        {
            this.Url = dashboardUrl;
        }

        public BenzingaDashboardItem(ChromiumWebBrowser browser) : base(browser, dashboardUrl) { }

        /// <summary>
        /// Called after cefsharp is initialized
        /// </summary>
        public override void AfterCefInitialized()
        {
            // Start the queued-up load
            Load();

            // Subscribed here, so state tracking begins only once CEF is initialized.
            this._browser.AddressChanged += _browser_AddressChanged;
            this._browser.LoadingStateChanged += _browser_LoadingStateChanged;
        }

        private void _browser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (!e.IsLoading)
            {
                if (CurrentState == CurrentStates.LoadingLoginScreen)
                {
                    CurrentState = CurrentStates.AtLoginScreen;

                    // CefSharp raises LoadingStateChanged off the WPF UI thread, so AutoLogin is
                    // marshaled to the browser's dispatcher.
                    this._browser.Dispatcher.Invoke(() => AutoLogin());
                } 
                else if (CurrentState == CurrentStates.LoadingDashboard)
                {
                    CurrentState = CurrentStates.AtDashboard;
                }
            }
        }

        private void _browser_AddressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newURL = e.NewValue.ToString();

            if (newURL.Contains("/login"))
            {
                CurrentState = CurrentStates.LoadingLoginScreen;
            }
            else if (newURL.Contains("/dashboard"))
            {
                CurrentState = CurrentStates.LoadingDashboard;
            }
        }

        /// <summary>
        /// Navigates only from NotStarted. Once an address change has set a state, later calls from
        /// PlayNextItem leave the current page as it is instead of reloading it.
        /// </summary>
        public override void Load()
        {
            if (CurrentState == CurrentStates.NotStarted)
                this._browser.Load(dashboardUrl);
        }

        public async void AutoLogin()
        {
            // After an attempt at 10:00, a login page seen at 10:30 is skipped, because 10:00 is
            // later than 10:30 minus one hour; attempts are allowed again from 11:00.
            if (lastLoginAttempt <= DateTime.Now.AddHours(-hoursBetweenLogin))
            {
                // The address is checked again because the browser may have moved on since the
                // state changed.
                if (this._browser.Address.Contains("/login"))
                {
                    lastLoginAttempt = DateTime.Now;

                    await this._browser.EvaluateScriptAsync("document.getElementsByName('username')[0].value = '" + EscapeScriptString(username) + "';");
                    await this._browser.EvaluateScriptAsync("document.getElementsByName('password')[0].value = '" + EscapeScriptString(password) + "';");

                    // This logs in!
                    await this._browser.EvaluateScriptAsync("document.getElementsByClassName('UserEntry-submit')[0].click();");
                }
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        /// not doubled again; a'b becomes a\'b. Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeScriptString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
