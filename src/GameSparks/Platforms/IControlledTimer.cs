/*
 * An IGameSparksTimer that is advanced from outside by calling Update with a tick count.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        // Methods
        void Update(long ticks);
    }
}
