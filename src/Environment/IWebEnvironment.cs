using System;
using Framework.Dependencies;

namespace Framework.Web.Types.Environment
{
    /// <summary>
    /// Interface to control the lifecycle of the web status service.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebEnvironment
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// The setup code that should be called when the application starts up.
        /// </summary>
        void Banner_ApplicationStart();

        /// <summary>
        /// Authenticates the request.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <returns>Indicates whether this request should be returned early.</returns>
        bool Banner_AuthenticateRequest(object sender, EventArgs e);

        /// <summary>
        /// Performs functions that need to be executed on a per request inception basis.
        /// </summary>
        /// <returns>Indicates whether this request should be returned early.</returns>
        bool Banner_StartRequest(object sender, EventArgs e);

        /// <summary>
        /// Performs function that need to be executed at the end of request.
        /// </summary>
        /// <returns>Indicates whether the request should be early rejected.</returns>
        bool Banner_EndRequest(object sender, EventArgs e);
        
        /// <summary>
        /// The setup code that should be called when the application starts up.
        /// </summary>
        void SystemDataService_ApplicationStart();

        /// <summary>
        /// Authenticates the request.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <returns>Indicates whether this request should be returned early.</returns>
        bool SystemDataService_AuthenticateRequest(object sender, EventArgs e);

        /// <summary>
        /// Performs functions that need to be executed on a per request inception basis.
        /// </summary>
        /// <returns>Indicates whether this request should be returned early.</returns>
        bool SystemDataService_StartRequest(object sender, EventArgs e);

        /// <summary>
        /// Performs function that need to be executed at the end of request.
        /// </summary>
        /// <returns>Indicates whether the request should be early rejected.</returns>
        bool SystemDataService_EndRequest(object sender, EventArgs e);
    }
}
