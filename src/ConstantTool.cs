/*
 * Time unit constants: the first group counts milliseconds and the _SC group counts seconds. A
 * year is 365 days, and a week is 7 days.
 */
using UnityEngine;
using LitFramework;


public class ConstantTool
{

    public const long TIME_MILLISECOND = 1L;
    public const long TIME_SECOND = 1000L;
    public const long TIME_MINUTE = 60000L;
    public const long TIME_HOUR = 3600000L;
    public const long TIME_DAY = 86400000L;
    public const long TIME_WEEK = 604800000L;
    public const long TIME_YEAR = 31536000000L;

    public const long TIME_SECOND_SC = 1L;
    public const long TIME_MINUTE_SC = 60L;
    public const long TIME_HOUR_SC = 3600L;
    public const long TIME_DAY_SC = 86400L;
    public const long TIME_WEEK_SC = 604800L;
    public const long TIME_YEAR_SC = 31536000L;

}
