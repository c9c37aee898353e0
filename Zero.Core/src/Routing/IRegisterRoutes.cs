/*
 * Declares a single parameterless hook for registering routes.
 */
namespace Zero.Core.Routing
{
    public interface IRegisterRoutes
    {
        void RegisterRoutes();
    }
}
