namespace caltaVan.Services.Alarms
{
    /// <summary>Loads the alarm list from its file and saves it back.</summary>
    public interface IAlarmPersistenceService
    {
        void Load();
        void Save();
    }
}
