using System;
using System.Linq;

namespace Framework.Web.Types.Teams
{
    /// <summary>
    /// Represents a team returned from <c>Teams</c> web methods.
    /// </summary>
    public class WebTeam
    {
        /// <summary>
        /// Both values are stored as given, with no validation; the name may be null.
        /// </summary>
        public WebTeam(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Gets or sets the unique team identifier.
        /// </summary>
        /// <value>The unique team identifier.</value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the team.
        /// </summary>
        /// <value>The name of the team.</value>
        public string Name { get; set; }
    }
}
