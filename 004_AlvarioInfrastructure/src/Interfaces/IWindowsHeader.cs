/*
 * Has a single Run call with no arguments and no result.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IWindowsHeader
    {
        void Run();
    }
}
