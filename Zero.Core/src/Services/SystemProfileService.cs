using System;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public class SystemProfileService : ISystemProfileService
    {
        private readonly ISystemProfileRepository repository;

        private readonly IValidationService validationService;

        public SystemProfileService(ISystemProfileRepository repository, IValidationService validationService)
        {
            this.repository = repository;
            this.validationService = validationService;
        }

        public SystemProfile GetSystemProfile(long IDAB, string SystemType, string Key)
        {
            return repository.GetSystemProfile(IDAB, SystemType, Key);
        }

        public void SaveSystemProfile(SystemProfile systemProfile, out ValidationStateDictionary validationState, out SystemProfile newSystemProfile)
        {
            validationState = new ValidationStateDictionary();
            validationState.Add(typeof(SystemProfile), validationService.Validate(systemProfile));
            newSystemProfile = null;
            if (validationState.IsValid)
            {
                repository.SaveSystemProfile(systemProfile);
                newSystemProfile = repository.GetSystemProfile(systemProfile.IDAB, systemProfile.SystemType, systemProfile.Key);
            }
        }

        public void SaveSystemProfile(SystemProfile systemProfile)
        {
            repository.SaveSystemProfile(systemProfile);
        }

        //财政年度开始日期: 系统设置 Base/StartMonth, StartDay, StartYear
        public int GetStartMonth(long IDAB)
        {
            return GetStartValue(IDAB, "StartMonth", 1);
        }

        public int GetStartDay(long IDAB)
        {
            return GetStartValue(IDAB, "StartDay", 1);
        }

        public int GetStartYear(long IDAB)
        {
            return GetStartValue(IDAB, "StartYear", DateTime.Now.Year);
        }

        private int GetStartValue(long IDAB, string key, int defaultValue)
        {
            SystemProfile profile = repository.GetSystemProfile(IDAB, BusinessType.Base, key);
            int value;
            return profile != null && int.TryParse(profile.Value, out value) ? value : defaultValue;
        }
    }
}
