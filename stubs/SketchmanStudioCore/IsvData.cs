// Stand-in for the data classes of the maker's licence client (see IsvLicense.cs): only the
// members the program reads.
namespace SketchmanStudioCore.Services.ISV
{
    public class IsvDataUserInfo
    {
        public string userEmail { get; set; } = "";
        public string userName { get; set; } = "";
    }

    public class IsvDataActivationInfo
    {
        public string machineName { get; set; } = "";
        public string versionNumber { get; set; } = "";
        public long dateStart { get; set; }
        public IsvDataUserInfo? userInfo { get; set; }
    }

    public class IsvDataActivationItem
    {
        public Guid activationId { get; set; }
        public string machineName { get; set; } = "";
        public string versionString { get; set; } = "";
        public long dateTicks { get; set; }
    }

    public class IsvDataActivationResult
    {
        public enum ActivationResults
        {
            unaviableConnection,
            keyNotExist,
            keyExpired,
            maxDevicesUsed,
        }

        public bool isSuccess { get; set; }
        public ActivationResults errroMessage { get; set; }
        public List<IsvDataActivationItem>? activationItems { get; set; }
    }
}
