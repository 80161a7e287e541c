namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>
    /// Keys of the values that DateTimeSceneManager saves in its register.
    /// </summary>
    public enum RegisterBitKey : ushort
    {
        Year,
        Month,
        WeekDays,
        MonthDay,
        MonthNumber,
        DaysPassed,
        MonthPassed,
        YearPassed,
        MinuteTimer,
        TimerGameMinute,
        Hour,
        Minute,
    }
}
