// Stand-in for the sign-in client of the maker's cloud service. The service cannot be reached from
// here: nobody is ever signed in, the server is reported unreachable, and a sign-in fails saying so.
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cosmos.Authentication
{
    public class CosmosAuthenticator
    {
        public const string NotReachable = "The sign-in server cannot be reached.";

        public static CosmosAuthenticator Instance { get; } = new CosmosAuthenticator();

        /// <summary>The signed-in user; always null, as no sign-in succeeds.</summary>
        public CosmosLogin ActiveLogin => null;

        public Task<bool> CosmosReachable() => Task.FromResult(false);

        /// <summary>Fails at once, saying the server is not reachable; no window is shown.</summary>
        public Task<LoginResult> AuthenticateWithUserLogin(IWin32Window parent, bool checkConnected = false)
        {
            return Task.FromResult(new LoginResult(LoginResultStatus.Failure, NotReachable));
        }

        public Task Logout() => Task.CompletedTask;
    }

    /// <summary>A signed-in user and the token the service clients send.</summary>
    public class CosmosLogin
    {
        public string Username { get; set; }
        public string AccessToken { get; set; }
    }

    public class LoginResult
    {
        public LoginResult(LoginResultStatus status, string error)
        {
            Status = status;
            Error = error;
        }

        public LoginResultStatus Status { get; }

        /// <summary>Why the sign-in failed; shown to the user.</summary>
        public string Error { get; }
    }

    public enum LoginResultStatus
    {
        Success,
        LOGIN_SUCCESS_USING_CACHE,
        Cancelled,
        LOGIN_FAILED_USER_CANCELLED,
        Failure
    }
}
