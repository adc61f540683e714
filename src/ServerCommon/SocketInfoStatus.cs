namespace ServerCommon
{
    public enum SocketInfoStatus
    {
        New,
        Working,
        WaitClose,
        Closed,
        Failed,
    }

    public enum NetContextStatus
    {
        New,
        WaitAuthing,
        Authed,
        WaitRemove,
    }

    /// <summary>
    /// SocketInfo sizes its per-selector arrays by these names and indexes them by value.
    /// </summary>
    public enum SocketInfoSelectorType
    {
        LogicProcesser = 0,
        Receiver = 1,
        Sender = 2,
        Release = 3,
    }

    public enum SocketInfoType
    {
        Client,
        Server,
    }

    public enum SocketModuleType
    {
        Select,
        AsyncEvent,
    }

    /// <summary>
    /// The link a SocketInfo serves; only stored and printed.
    /// </summary>
    public class NetChannel
    {
    }
}
