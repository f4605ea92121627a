using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Object for holding settings that control the <c>HttpHeader</c> information
    /// that is to be removed or added that relates to checking and denying the loading of the
    /// web page within an HTML iframe and redirecting the user to another hostname.
    /// </summary>
    /// <remarks>
    /// Due to how the web.config settings work when control groups exist in the config file,
    /// this class adds values to an existing list. If this class is passed through a Web Method,
    /// the application passing to the method must initialize the class with the complete list of 
    /// values to add to an existing list. However, internal to the applications that host methods
    /// that receive this class, this class contains both an ADD and CLEAR function to add hosts
    /// and override the list of hosts.
    /// </remarks>
    public class AuthorizedHostsSettings
    {
        /// <summary>
        /// Backing property for the list of hose names that can frame the web page within an HTML iframe
        /// </summary>
        private List<string> _hostsThatCanFrame = new List<string>();

        /// <summary>
        /// Backing property for the list of hose names that be be used to redirect the user
        /// to another hostname.
        /// </summary>
        private List<string> _hostsThatCanBeRedirectedTo = new List<string>();

        /// <summary>
        /// Gets or sets the hosts that are allowed to frame the page.
        /// </summary>
        /// <value>The hosts that are allowed to frame the page.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Doesn't support collections when serializing.")]
        public List<string> HostsThatCanFrame
        {
            // Each read removes duplicates case-insensitively, keeping the first occurrence; for
            // example, ["a.com","A.COM"] gives ["a.com"]. The stored list is returned, so a
            // serializer that fills the list through the getter fills these settings.
            get => _hostsThatCanFrame = _hostsThatCanFrame.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
            // The setter copies the given list without lowercasing it or dropping blanks, unlike
            // the Add methods. A null value throws from the List constructor.
            set => _hostsThatCanFrame = new List<string>(value);
        }

        /// <summary>
        /// Gets or sets the hosts that can be redirected to.
        /// </summary>
        /// <value>The hosts that can be redirected to.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Doesn't support collections when serializing.")]
        public List<string> HostsThatCanBeRedirectedTo
        {
            // Each read removes duplicates case-insensitively and returns the stored list.
            get => _hostsThatCanBeRedirectedTo = _hostsThatCanBeRedirectedTo.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
            // The setter copies the given list as it is, without lowercasing it or dropping
            // blanks.
            set => _hostsThatCanBeRedirectedTo = new List<string>(value);
        }

        /// <summary>
        /// Adds the host that can frame.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        public void AddHostThatCanFrame(string hostName)
        {
            if (hostName == null)
            {
                throw new ArgumentNullException(nameof(hostName));
            }

            AddHostsThatCanFrame(new[] { hostName });
        }

        /// <summary>
        /// Adds the hosts that can frame.
        /// </summary>
        /// <param name="hostNames">Name of the hosts.</param>
        public void AddHostsThatCanFrame(IEnumerable<string> hostNames)
        {
            if (hostNames == null)
            {
                throw new ArgumentNullException(nameof(hostNames));
            }

            // Names are lowercased before the blank check, and blanks are skipped. Adds are
            // cumulative, and duplicates are stored until a read of the property drops them.
            foreach (string s in hostNames.Select(h => h.ToLower(CultureInfo.CurrentCulture)))
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    _hostsThatCanFrame.Add(s); 
                }
            }
        }

        /// <summary>
        /// Clears the hosts that can frame.
        /// </summary>
        public void ClearHostsThatCanFrame()
        {
            _hostsThatCanFrame.Clear();
        }

        /// <summary>
        /// Adds the host name that can be redirected to.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        public void AddHostThatCanBeRedirectedTo(string hostName)
        {
            if (hostName == null)
            {
                throw new ArgumentNullException(nameof(hostName));
            }

            AddHostsThatCanBeRedirectedTo(new[] { hostName });
        }

        /// <summary>
        /// Adds the host names that can be redirected to.
        /// </summary>
        /// <param name="hostNames">Name of the hosts.</param>
        public void AddHostsThatCanBeRedirectedTo(IEnumerable<string> hostNames)
        {
            if (hostNames == null)
            {
                throw new ArgumentNullException(nameof(hostNames));
            }

            // Names are lowercased before the blank check, and blanks are skipped. Adds are
            // cumulative, and duplicates are dropped when the property is read.
            foreach (string s in hostNames.Select(h => h.ToLower(CultureInfo.CurrentCulture)))
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    _hostsThatCanBeRedirectedTo.Add(s);
                } 
            }
        }

        /// <summary>
        /// Clears the hosts that can be redirected to.
        /// </summary>
        public void ClearHostsThatCanBeRedirectedTo()
        {
            _hostsThatCanBeRedirectedTo.Clear();
        }
    }
}
