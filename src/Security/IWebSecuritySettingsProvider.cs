/*
 * Declares one contract that reads and writes logon, authorized-host integration and timeout
 * settings as get/save pairs, plus a check for a supervising Windows user.
 */
using Framework.Dependencies;

namespace Framework.Web.Types.Security
{
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebSecuritySettingsProvider
    {
        LogOnSettings GetLogOnSettings();
        bool SetLogOnSettings(LogOnSettings settings);
        bool AtLeastOneWindowsUserIsSupervisor();
        AuthorizedHostsSettings GetIntegrationSettings();
        /// <summary>
        /// Unlike the logon and timeout save methods, this one returns no bool.
        /// </summary>
        void SaveIntegrationSettings(AuthorizedHostsSettings authorizedHostsSettings);
        TimeoutSettings GetTimeoutSettings();
        bool SaveTimeoutSettings(TimeoutSettings settings);
    }
}
