/*
 * Carries the outcome of a user lookup; AuthorizationSupport reads AuthorizedUser only when
 * IsValidUser is true.
 */
using System.Security.Principal;

namespace Framework.Web.Types.Authorization
{
  public class AuthorizationResult
  {
    public bool IsValidUser { get; set; }
    public string SessionInformation { get; set; }
    public bool ValidationCodeRequired { get; set; }
    public IWebUser AuthorizedUser { get; set; }
    public string FailureMessage { get; set; }
  }
}
