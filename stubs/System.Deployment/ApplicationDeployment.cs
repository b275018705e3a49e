// Stand-in for System.Deployment.Application (ClickOnce, a deployment host; Mono's
// System.Deployment.dll holds no types). Only the members frmEcoWatchLite uses. A program run
// here is never network deployed: IsNetworkDeployed is false and CurrentDeployment throws
// InvalidDeploymentException, as the real one does then, so no instance is ever handed out.
using System;
using System.ComponentModel;

namespace System.Deployment.Application
{
    public class DeploymentException : SystemException
    {
        public DeploymentException(string message) : base(message) { }
    }

    public class InvalidDeploymentException : DeploymentException
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }

    public enum DeploymentProgressState { DownloadingDeploymentInformation, DownloadingApplicationInformation, DownloadingApplicationFiles }

    public class DeploymentProgressChangedEventArgs : ProgressChangedEventArgs
    {
        internal DeploymentProgressChangedEventArgs() : base(0, null) { }
        public long BytesCompleted { get; private set; }
        public long BytesTotal { get; private set; }
        public DeploymentProgressState State { get; private set; }
    }

    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CheckForUpdateCompletedEventArgs() : base(null, false, null) { }
        public bool UpdateAvailable { get; private set; }
        public bool IsUpdateRequired { get; private set; }
        public long UpdateSizeBytes { get; private set; }
    }

    public delegate void DeploymentProgressChangedEventHandler(object sender, DeploymentProgressChangedEventArgs e);
    public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);

    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed { get { return false; } }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application identity is not set."); }
        }

        public Uri ActivationUri { get { return null; } }
        public Version CurrentVersion { get { return null; } }
        public Version UpdatedVersion { get { return null; } }
        public Uri UpdateLocation { get { return null; } }

        public event CheckForUpdateCompletedEventHandler CheckForUpdateCompleted;
        public event DeploymentProgressChangedEventHandler CheckForUpdateProgressChanged;
        public event AsyncCompletedEventHandler UpdateCompleted;
        public event DeploymentProgressChangedEventHandler UpdateProgressChanged;

        /// <summary>
        /// Does nothing and never raises CheckForUpdateCompleted, where the real method checks for
        /// an update in the background and raises that event when done.
        /// </summary>
        public void CheckForUpdateAsync() { }
    }
}
