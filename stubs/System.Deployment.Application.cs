// Stand-in for System.Deployment.Application, the ClickOnce deployment host. Mono ships no
// working copy of it. The program is never network-deployed here, so the ClickOnce update check
// at start is skipped.
using System;

namespace System.Deployment.Application
{
    public class UpdateCheckInfo
    {
        private UpdateCheckInfo() { }
    }

    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application is not network deployed."); }
        }

        public Uri UpdateLocation
        {
            get { return null; }
        }
    }

    public class InvalidDeploymentException : SystemException
    {
        public InvalidDeploymentException(string aMessage) : base(aMessage) { }
    }
}
