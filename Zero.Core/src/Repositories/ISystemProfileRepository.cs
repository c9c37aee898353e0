/*
 * Declares reading a system profile by IDAB, system type and key, and saving one.
 */
using Zero.Core.Model;

namespace Zero.Core.Repositories
{
    public interface ISystemProfileRepository
    {
        SystemProfile GetSystemProfile(long IDAB, string SystemType, string Key);

        void SaveSystemProfile(SystemProfile systemProfile);
    }
}
