/*
 * Shows the time left on a product package sale as hours, minutes and seconds, recomputed each
 * frame from server time. Once the sale has ended, it notifies the root view instead.
 */
using UnityEngine;

public class QuickProductPackage : MonoBehaviour
{
    UILabel label_time;

    void Awake()
    {
        label_time = this.transform.FindChild("label_time").GetComponent<UILabel>();
    }

    void Update()
    {
        if (RootData.instance.m_productPackageData != null)
        {
            int remainTime = (int)RootData.instance.m_productPackageData.saleEndTime - (int)RootData.instance.ServerTime;

            if (remainTime > 0)
            {
                // The %86400 drops whole days, so 90061 seconds shows 1 hour, 1 minute and 1
                // second.
                string hours = UtilString.ZeroNumberFormat((remainTime % 86400) / 3600);
                string minutes = UtilString.ZeroNumberFormat((remainTime % 86400 % 3600) / 60);
                string seconds = UtilString.ZeroNumberFormat(remainTime % 86400 % 3600 % 60);

                label_time.text = hours + ":" + minutes + ":" + seconds;
            }
            else
            {
                // Reached when remainTime is zero or less, which means the sale end time has
                // passed.
                RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ADUIState, null, null);
            }
        }
    }
}
