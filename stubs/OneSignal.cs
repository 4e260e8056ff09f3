// Stand-in for the OneSignal push notification SDK, not rebuilt: there is no server; the init
// chain keeps the handler.
public class OSNotificationOpenedResult { }

public class OneSignal
{
    public enum LOG_LEVEL { NONE }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    internal static NotificationOpened handler;

    public static Builder StartInit(string appId) { return new Builder(); }

    public class Builder
    {
        NotificationOpened opened;

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit() { OneSignal.handler = opened; }
    }
}
