/*
 * Service contract matching IInforRepository's key-value get and set.
 */
using Zero.Core.Repositories;

namespace Zero.Core.Services
{
    public interface IInforService
    {
        string GetInfor(string key);

        void SetInfor(string key, string value);
    }
}
