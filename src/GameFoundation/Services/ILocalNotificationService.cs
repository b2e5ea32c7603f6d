/*
 * A four-value repeat-interval enum beside a service interface that declares no members.
 */
namespace GameFoundation.Services
{
    public enum LocalNotificationRepeatType
    {
        EveryDay,
        EveryHour,
        EveryMinute,
        EverySecond
    }

    public interface ILocalNotificationService
    {
    }
}
