/*
 * Keeps the alarm manager's list in step with a JSON file in the user files folder. Load replaces
 * the list with the file's alarms, or with two demo alarms when there is no file, and writes the
 * file if it was missing. After that, a reactive subscription watches list changes and marks the
 * store dirty for changes to persisted fields. It saves once changes have paused for 500 ms, on
 * the UI scheduler. The _loading flag keeps Load's own list changes from causing saves, and
 * Dispose flushes a pending change.
 */
using caltaVan.AlarmManager;
using caltaVan.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using caltaVan.Model;
using RalvoLio.DataClient.Infrastructure;

namespace caltaVan.Services.Alarms
{
    public sealed class AlarmPersistenceService : IAlarmPersistenceService, IDisposable
    {
        public const string FileName = "alarms.json";
        private static readonly TimeSpan SaveThrottle = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// An ItemChanged notification causes a save only when it names one of these properties.
        /// </summary>
        private static readonly HashSet<string> PersistedProperties = new(StringComparer.Ordinal)
        {
            nameof(AlarmSetupEntity.Symbol),
            nameof(AlarmSetupEntity.Source),
            nameof(AlarmSetupEntity.Condition),
            nameof(AlarmSetupEntity.AlarmPrice),
            nameof(AlarmSetupEntity.Active),
            nameof(AlarmSetupEntity.ShowPopup),
        };
        /// <summary>
        /// Enums are written by member name, so Condition is stored as text, not as a number.
        /// </summary>
        private static readonly JsonSerializerOptions SerializerOptions = new()
        {
            WriteIndented = true,
            Converters = { new JsonStringEnumConverter() }
        };

        private readonly AlarmManager.AlarmManager _alarmManager;
        private readonly IDisposable _saveSubscription;
        private bool _loading;
        /// <summary>
        /// Set when a persisted change arrives and cleared at the start of Save, so SaveIfDirty and
        /// Dispose skip writing when nothing changed.
        /// </summary>
        private bool _dirty;

        public AlarmPersistenceService(AlarmManager.AlarmManager alarmManager, IEnvironmentProvider environmentProvider, IUIThreadScheduler uiThreadScheduler)
        {
            _alarmManager = alarmManager ?? throw new ArgumentNullException(nameof(alarmManager));
            ArgumentNullException.ThrowIfNull(environmentProvider);
            ArgumentNullException.ThrowIfNull(uiThreadScheduler);

            FilePath = Path.Combine(environmentProvider.AppUserFilesLocation.FullName, FileName);

            // Throttle emits only after 500 ms without a qualifying change, so a burst of edits
            // gives one save. _dirty is set before the throttle, so Dispose can still flush a
            // change whose timer has not fired.
            _saveSubscription = Observable
                .FromEventPattern<ListChangedEventHandler, ListChangedEventArgs>(
                    handler => _alarmManager.ListChanged += handler,
                    handler => _alarmManager.ListChanged -= handler)
                .Where(_ => !_loading)
                .Where(e => IsPersistedChange(e.EventArgs))
                .Do(_ => _dirty = true)
                .Throttle(SaveThrottle)
                .ObserveOn(uiThreadScheduler)
                .Subscribe(_ => SaveIfDirty());
        }

        public string FilePath { get; }

        public void Load()
        {
            _loading = true;
            try
            {
                // The file is read before the list is cleared. If reading or parsing throws, the
                // catch logs it and the current list stays as it was.
                List<AlarmDto>? persistedAlarms = ReadFile();
                // With list events off, the clear and each add raise nothing. The finally block
                // raises a single Reset through ResetBindings instead.
                _alarmManager.RaiseListChangedEvents = false;
                _alarmManager.Clear();

                if (persistedAlarms == null)
                {
                    SeedDemoAlarms();
                }
                else
                {
                    foreach (AlarmDto alarm in persistedAlarms)
                        _alarmManager.Add(alarm.ToEntity());
                }
            }
            catch (Exception ex)
            {
                BaseUtils.Logging.LogException(ex);
            }
            finally
            {
                _alarmManager.RaiseListChangedEvents = true;
                // ResetBindings runs while _loading is still true, so the save pipeline's first
                // filter drops its Reset notification.
                _alarmManager.ResetBindings();
                _loading = false;
            }

            // On first run this writes the two demo alarms to a new file. If the file exists but
            // failed to parse, this step is skipped and the file is left unchanged.
            if (!File.Exists(FilePath))
                Save();
        }

        public void Save()
        {
            // _dirty is cleared before writing, so a change made during the save marks the store
            // dirty again.
            _dirty = false;
            try
            {
                var alarms = _alarmManager.GetCurrentAlarms().Select(AlarmDto.FromEntity).ToList();
                string json = JsonSerializer.Serialize(alarms, SerializerOptions);
                // The JSON is written to a .tmp file first and then replaces the real file or is
                // moved into its place, so a failed write leaves the old file whole. No backup
                // path is given to File.Replace.
                string tempPath = FilePath + ".tmp";
                File.WriteAllText(tempPath, json);

                if (File.Exists(FilePath))
                    File.Replace(tempPath, FilePath, null);
                else
                    File.Move(tempPath, FilePath);
            }
            catch (Exception ex)
            {
                BaseUtils.Logging.LogException(ex);
            }
        }

        public void Dispose()
        {
            // Unsubscribing first stops a throttled save from firing during or after the final
            // flush.
            _saveSubscription.Dispose();
            SaveIfDirty();
        }

        private void SaveIfDirty()
        {
            if (_dirty)
                Save();
        }

        private List<AlarmDto>? ReadFile()
        {
            if (!File.Exists(FilePath))
                return null;

            string json = File.ReadAllText(FilePath);
            // A file holding JSON null gives an empty list, not null, so it loads no alarms rather
            // than the demo ones.
            return JsonSerializer.Deserialize<List<AlarmDto>>(json, SerializerOptions) ?? new List<AlarmDto>();
        }

        private void SeedDemoAlarms()
        {
            _alarmManager.Add(new AlarmSetupEntity(Guid.NewGuid(), "BA", "demo", false, 200m, AlarmCondition.Greater));
            _alarmManager.Add(new AlarmSetupEntity(Guid.NewGuid(), "WMT", "demo", false, 100m, AlarmCondition.LessOrEqual));
        }

        private static bool IsPersistedChange(ListChangedEventArgs e)
        {
            // Adds, deletes and resets always count. An ItemChanged counts when it has no property
            // descriptor or names a property in PersistedProperties. Any other change type, such
            // as ItemMoved, does not count.
            return e.ListChangedType switch
            {
                ListChangedType.ItemAdded or ListChangedType.ItemDeleted or ListChangedType.Reset =>
                    true,
                ListChangedType.ItemChanged =>
                    e.PropertyDescriptor == null || PersistedProperties.Contains(e.PropertyDescriptor.Name),
                _ => false,
            };
        }
    }
}
