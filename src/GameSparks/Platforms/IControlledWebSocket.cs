namespace GameSparks.Platforms
{
    /// <summary>
    /// An IGameSparksWebSocket with a numeric SocketId. Callers fire its close, open, error and
    /// message handling through the Trigger methods, and Update returns a bool.
    /// </summary>
    public interface IControlledWebSocket : IGameSparksWebSocket
    {
        // Properties
        int SocketId { get; }

        // Methods
        void TriggerOnClose();

        void TriggerOnOpen();

        void TriggerOnError(string message);

        void TriggerOnMessage(string message);

        bool Update();
    }
}
