using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Allows whitelisted members to send <c>HttpHeaderInformation</c> to
    /// specific services that can then add and/or remove specific
    /// Http headers on the response to that request.
    /// </summary>
    /// <remarks>
    /// Use caution when using this class as the removal or addition of certain
    /// http headers can break things.
    /// </remarks>
    public class HttpHeaderInformation
    {
        private readonly HashSet<string> _headersToRemove = new HashSet<string>();
        private readonly Dictionary<string, string> _headersToAdd = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _contentSecurityPolicies = new Dictionary<string, string>();

        /// <summary>
        /// Gets the headers to remove from all responses.
        /// </summary>
        /// <value>The headers to remove from all responses.</value>
        public IEnumerable<string> HeadersToRemove => _headersToRemove;

        /// <summary>
        /// Gets the headers to add to all responses.
        /// </summary>
        /// <value>The headers to add to all responses.</value>
        public IReadOnlyDictionary<string, string> HeadersToAdd
        {
            get
            {
                // A fresh copy is built on each read, so adding the policy header never changes
                // the stored headers.
                var headers = new Dictionary<string, string>(_headersToAdd);

                // Always check for header specific options last so we don't
                // accidentally overwrite an option the user expects to see; a policy that
                // was set replaces a "Content-Security-Policy" header added by name
                if (_contentSecurityPolicies.Any())
                {
                    string csp = string.Empty;
                    foreach (var p in _contentSecurityPolicies)
                    {
                        // Each directive is written as "key value;". For example,
                        // default-src='self' and img-src=* give "default-src 'self';img-src *;".
                        csp += $"{p.Key} {p.Value};";
                    }

                    headers["Content-Security-Policy"] = csp;
                }

                return headers;
            }
        }

        /// <summary>
        /// Adds an http header name to the list of whitelisted headers to remove.
        /// These values are cumulative with all other requests.  Once the header is
        /// set, it will remain for all responses.  The value of the header is ignored.
        /// </summary>
        /// <param name="name">The header name.</param>
        public void AddHeaderToRemove(string name)
        {
            // The set uses the default comparer, so "X-A" and "x-a" count as different names.
            if (string.IsNullOrWhiteSpace(name) || _headersToRemove.Contains(name))
            {
                return;
            }

            _headersToRemove.Add(name);
        }

        /// <summary>
        /// Adds an http header to the list of whitelisted headers that should be added.
        /// These values are cumulative with all other requests and always override
        /// any existing values in the future.
        /// </summary>
        /// <param name="name">The header name.</param>
        /// <param name="value">The header value.</param>
        public void AddHeaderToSend(string name, string value)
        {
            AddHeaderToSend(name, value, false);
        }

        /// <summary>
        /// Adds an http header to the list of whitelisted headers that should be added.
        /// These values are cumulative with all other requests.
        /// </summary>
        /// <param name="name">The header name.</param>
        /// <param name="value">The header value.</param>
        /// <param name="appendValue">True to append the supplied option on a duplicate key, otherwise
        /// false to replace the value if the key already exists.</param>
        public void AddHeaderToSend(string name, string value, bool appendValue)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            // Keys are case-sensitive, so "X-A" and "x-a" are stored as separate headers.
            if (_headersToAdd.ContainsKey(name))
            {
                if (appendValue)
                {
                    // Appended values are joined with ";". For example, "a" followed by "b" gives
                    // "a;b".
                    _headersToAdd[name] += ";" + value;
                }
                else
                {
                    _headersToAdd[name] = value;
                }
            }
            else
            {
                _headersToAdd.Add(name, value);
            }
        }

        /// <summary>
        /// Sets the content security policy option.
        /// </summary>
        /// <param name="policy">The new policy options to set.</param>
        public void SetContentSecurityPolicy(string policy)
        {
            if (string.IsNullOrWhiteSpace(policy))
            {
                return;
            }

            // Directives are split on ';' and each is split at its first space into key and value.
            // "default-src 'self'; img-src * data:" gives default-src='self' and img-src="*
            // data:". A directive with no value is ignored, and a repeated key takes the later
            // value.
            var options = policy.Trim().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var o in options)
            {
                var option = o.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (option.Length == 2)
                {
                    string key = option[0];
                    string value = option[1];

                    if (_contentSecurityPolicies.ContainsKey(key))
                    {
                        _contentSecurityPolicies[key] = value;
                    }
                    else
                    {
                        _contentSecurityPolicies.Add(key, value);
                    }
                }
            }
        }
    }
}
