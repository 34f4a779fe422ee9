/*
 * Lists report kinds; RT_FIRST and RT_LAST alias the ends of the inclusive range 1 to 6.
 */
namespace mguardxlib
{
    public enum REPORT_TYPE
    {
        RT_UNKNOWN = 0,
        RT_FIRST = 1,
        RT_EVENT_VIRUS = 1,
        RT_EVENT_NEW = 2,
        RT_TIME = 3,
        RT_ONCE = 4,
        RT_TIMESPAN = 5,
        RT_LICENSE_EXPIRES = 6,
        RT_LAST = 6,
    }
}
