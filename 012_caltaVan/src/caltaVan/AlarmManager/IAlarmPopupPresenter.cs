/*
 * Declares one method that presents a triggered alarm together with its trigger result.
 */
using caltaVan.Model;

namespace caltaVan.AlarmManager;

public interface IAlarmPopupPresenter
{
    void Show(AlarmSetupEntity alarm, AlarmResult result);
}
