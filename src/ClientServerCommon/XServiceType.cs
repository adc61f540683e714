namespace ClientServerCommon
{
    public enum XServiceType
    {
        SocketListenService,
        SocketConnector,
        SocketReceiver,
        SocketSender,
        SocketRelease,
    }

    /// <summary>
    /// XServiceManager.StopAll stops the services group by group, from the lowest value up.
    /// </summary>
    public enum XPrior
    {
        Normal,
    }
}
