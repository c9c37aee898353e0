namespace Zero.Core.Infrastructure
{
    public interface IRegularExpressions
    {
        string Email { get; }
    }
}
