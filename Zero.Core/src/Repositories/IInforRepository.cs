/*
 * Declares a string key-value store: read a value by key, write one.
 */
namespace Zero.Core.Repositories
{
    public interface IInforRepository
    {
        string GetInfor(string key);

        void SetInfor(string key, string value);
    }
}
