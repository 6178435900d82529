namespace SyveTor.Model
{
    /// <summary>
    /// The day a schedule entry belongs to. Monday to Sunday are 0 to 6, the positions of the
    /// daily schedules in a weekly schedule. None marks an entry of no weekday, ExceptionSchedule
    /// one shown in the exception schedule.
    /// </summary>
    public enum WeekDay
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday,
        None,
        ExceptionSchedule
    }
}
