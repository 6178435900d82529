namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// The seven daily schedules of a schedule object, Monday first.
    /// </summary>
    public class BACnetWeeklySchedule
    {
        /// <summary>
        /// Starts with seven empty days.
        /// </summary>
        public BACnetWeeklySchedule()
        {
            DailySchedules = new BACnetDailySchedule[7];
            for (int i = 0; i < DailySchedules.Length; i++)
                DailySchedules[i] = new BACnetDailySchedule();
        }

        public BACnetDailySchedule[] DailySchedules { get; set; }
    }
}
