/*
 * Names four session boundaries that a time-until value can count toward.
 */
namespace caltaVan.SessionManager
{
    public enum RelativeTimeType
    {
        TimeToNextPreSession,
        TimeToNextOfficialOpen,
        TimeToNextOfficeClose,
        TimeToNextPostSessionClose
    }
}
