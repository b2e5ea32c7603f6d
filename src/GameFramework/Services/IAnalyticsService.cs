/*
 * Analytics service contract that declares no members at all.
 */
namespace GameFramework.Services
{
    public interface IAnalyticsService
    {
    }
}
