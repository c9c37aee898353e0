/*
 * Declares profile settings keyed by IDAB, SystemType and Key; one save overload also returns
 * validation state and the saved profile, and the start year, month and day are read separately.
 */
using Zero.Core.Model;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public interface ISystemProfileService
    {
        SystemProfile GetSystemProfile(long IDAB, string SystemType, string Key);

        void SaveSystemProfile(SystemProfile systemProfile, out ValidationStateDictionary validationState, out SystemProfile newSystemProfile);

        void SaveSystemProfile(SystemProfile systemProfile);

        int GetStartMonth(long IDAB);
        int GetStartDay(long IDAB);
        int GetStartYear(long IDAB);
    }
}
