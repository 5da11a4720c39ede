/*
 * Schedules and cancels local reminder notifications through LocalNotification from one lazily
 * created object that persists across scenes. Each reminder uses a fixed ID from 1 to 4, and that
 * ID is what notification_cancel takes to cancel it.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour {
    //全局实例
    static NotificationManager instance = null ;

    /// <summary>
    /// The first call creates a Notification object that is kept across scene loads; later calls
    /// return that same component.
    /// </summary>
    public static NotificationManager GetInstance () {
        if (instance == null) {
            GameObject notification = new GameObject("Notification") ;
            DontDestroyOnLoad(notification) ;
            instance = notification.AddComponent<NotificationManager>();
        }
        return instance;
    }
    
    /// <summary>
    /// DelayInSecs is the wait from now, in seconds, passed straight through.
    /// </summary>
    public void notification_full_heart(int DelayInSecs) {
        LocalNotification.SendNotification(1, DelayInSecs, "FULL HEART", "Order a new dish and finish more menus!Play Word Cookies!", new Color32(0xff, 0x44, 0x44, 0xff), true, true, true, "notify_icon_small", LocalNotification.NotificationExecuteMode.Inexact);
      
    }

    public void notification_free_spin(int DelayInSecs) {
        
        LocalNotification.SendNotification(2, DelayInSecs, "Word Cookies", "Order a new dish and finish more menus!Play Word Cookies!", new Color32(0xff, 0x44, 0x44, 0xff), true, true, true, "notify_icon_small", LocalNotification.NotificationExecuteMode.Inexact);
    }

    public void notification_special_offer(int DelayInSecs) {
      
        LocalNotification.SendNotification(3, DelayInSecs, "SPECIAL OFFER ENDS SOON", "Only 20 mins left for the 50% off special offer", new Color32(0xff, 0x44, 0x44, 0xff), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
    }

    public void notification_come_back() {
        
        // 172800 seconds is 48 hours.
        var DelayInSecs = 172800; 

        LocalNotification.SendNotification(4, DelayInSecs, "DON'T BE LATE", "Our Magical Party is Waiting for You !", new Color32(0xff, 0x44, 0x44, 0xff), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
    }

    /// <summary>
    /// ID is one of the fixed IDs 1 to 4 used by the methods above.
    /// </summary>
    public void notification_cancel(int ID) {
        
        
        LocalNotification.CancelNotification(ID);
    }
}
