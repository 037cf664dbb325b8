// Stand-in for the maker's licence client (SketchmanStudioCore.Services.ISV), which cannot be had
// here, and for its licence server. The server always refuses: no key, file, setting or date
// makes a licence valid, so the program always runs as an unlicensed trial.
namespace SketchmanStudioCore.Services.ISV
{
    public class IsvLicense
    {
        private static readonly IsvLicense license = new IsvLicense();

        public static IsvLicense getLicense()
        {
            return license;
        }

        public string licensePath { get; set; } = "";

        public bool isLicenseValid => false;

        public IsvLicenseData? licData => null;

        public DateTime? dateTimeFinish => null;

        public Task<bool> checkLicenseState()
        {
            return Task.FromResult(false);
        }

        public void removeLicense()
        {
            if (File.Exists(licensePath))
            {
                File.Delete(licensePath);
            }
        }

        public static IsvDataActivationResult requestLicenseFile(string email, string key, string version, string productCode)
        {
            return new IsvDataActivationResult()
            {
                isSuccess = false,
                errroMessage = IsvDataActivationResult.ActivationResults.keyNotExist,
            };
        }

        public static bool? deactivateLicense(Guid? activationId, IsvDataActivationInfo? info)
        {
            return false;
        }
    }

    public class IsvLicenseData
    {
        public Guid activationId { get; set; }
        public IsvDataActivationInfo? activationInfo { get; set; }
    }
}
